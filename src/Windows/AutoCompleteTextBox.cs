using System.Windows.Controls;
using System.Windows.Input;

namespace ReadyShipper.Windows
{
    /// <summary>Auto complete box that lets key presses keep bubbling after handling them.</summary>
    public class AutoCompleteTextBox : AutoCompleteBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Cleared after the base handling so that parent elements still receive the key press.
            e.Handled = false;
        }
    }
}
