using System.Windows.Input;

namespace ReadyShipper.UserControls.Inspector
{
    /// <summary>
    /// Left-button arguments made up in code, for a key press that acts like a click. Its own
    /// OriginalSource can be set outside event routing.
    /// </summary>
    public class MouseButtonEventArgsSimulation : MouseButtonEventArgs
    {
        public MouseButtonEventArgsSimulation(object source, MouseDevice mouse, int timestamp)
            : base(mouse, timestamp, MouseButton.Left)
        {
            OriginalSource = source;
        }

        public new object OriginalSource { get; set; }
    }
}
