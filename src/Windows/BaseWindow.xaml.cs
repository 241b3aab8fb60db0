/*
 * Window base class that lets the user drag the window by pressing the left mouse button anywhere
 * on it, ignoring any failure from DragMove.
 */
using System.Windows.Input;

namespace ReadyShipper.Windows
{
    public class BaseWindow : ChildWindow
    {
        public BaseWindow()
        {
            this.MouseLeftButtonDown += (object o, MouseButtonEventArgs e) =>
            {
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
            };

        }
    }
}
