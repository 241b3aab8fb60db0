/*
 * Base window with its own frame: it gives close, minimize and maximize-or-restore handlers for
 * routed commands, lets a left click anywhere drag the window, and once loaded shrinks its content
 * to 85 percent on small screens.
 */
using ReadyShipper.Commands;
using ReadyShipper.Properties;
using ReadyShipper.Utils;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ReadyShipper.Windows
{
    public class ScalableWindow : Window
    {
        static ScalableWindow()
        {
        }

        /// <summary>
        /// Every command wired to this handler is always enabled.
        /// </summary>
        protected void CanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected void CloseEventHandler(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        protected void MaximizeOrRestoreHandler(object sender, ExecutedRoutedEventArgs e)
        {
            MaximizeOrRestoreCommand.Execute(null);
        }

        protected void MinimizeHandler(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        public ICommand MaximizeOrRestoreCommand { get; set; }

        public ScalableWindow()
        {
            // The routine toggles between Maximized and Normal, so a Minimized window goes to
            // Maximized.
            MaximizeOrRestoreCommand = new RelayCommand(MaximizeOrRestoreRoutine, null);

            Loaded += ScalableWindow_Loaded;

            MouseLeftButtonDown += (o, e) =>
            {
                try
                {
                    DragMove();
                }
                catch
                {
                    //? WPF throws superfluous exception (not informative)
                }
            };
        }

        private void ScalableWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The window's single visual child is the root of its content; the scale is centred,
            // so a 1000 by 800 window scales about the point (500, 400).
            var view = GetVisualChild(0) as FrameworkElement;
            if (WpfScreen.IsSmallScreen && view != null)
            {
                var st = new ScaleTransform(0.85, 0.85, ActualWidth / 2, ActualHeight / 2);
                view.RenderTransform = st;
            }
        }

        private void MaximizeOrRestoreRoutine()
        {
            WindowState = WindowState == WindowState.Maximized
                                ? WindowState.Normal
                                : WindowState.Maximized;
        }
    }
}
