// Stand-in for the WPF Toolkit's AutoCompleteBox: a plain control that the program subclasses.
namespace System.Windows.Controls
{
    public class AutoCompleteBox : Control
    {
    }
}
