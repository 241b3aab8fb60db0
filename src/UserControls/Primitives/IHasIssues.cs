/*
 * Lets a control expose one problem field name together with its NativeOrderIssue.
 */
using ReadyShipper.Model;

namespace ReadyShipper.UserControls.Primitives
{
    public interface IHasIssues
    {
        string ProblemField { get; }

        NativeOrderIssue Issue { get; }
    }
}
