/*
 * Lets a control return the NativeOrderIssue for a field, looked up by that field's name.
 */
using ReadyShipper.Model;

namespace ReadyShipper.UserControls.Primitives
{
    public interface IHasGenieIssues
    {
        NativeOrderIssue GetIssue(string fieldName);
    }
}
