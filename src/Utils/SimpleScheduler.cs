/*
 * Runs an action once, after a delay, on the application dispatcher at background priority.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace ReadyShipper.Utils
{
    /// <summary>
    /// Basic implementation of the job scheduler mechanizm.
    /// </summary>
    public class SimpleScheduler
    {
        private DispatcherTimer timer;
        private Action actionToInvoke;

        public void ScheduleAction(Action action, int milliseconds = 2000)
        {
            actionToInvoke = action;
            // The timer uses the dispatcher of the thread calling this method. A second call
            // before the first tick overwrites actionToInvoke, so the earlier timer also
            // dispatches the newer action.
            timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds), IsEnabled = true };
            timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            var tickedTimer = (DispatcherTimer)sender;
            // Unhooking and stopping on the first tick means each timer runs the action only once.
            tickedTimer.Tick -= Timer_Tick;
            tickedTimer.Stop();
            Application.Current.Dispatcher.BeginInvoke(actionToInvoke, DispatcherPriority.Background);
        }

    }
}
