/*
 * Base window for dialogs owned by the main window. It takes MainWindow.Instance as owner right
 * away if that window is loaded and not closing, or else once its Loaded event fires. While owned,
 * it hides whenever the owner turns invisible, and it hands the owner's view model to an
 * IMainWindowViewModelChild data context; OnClosed unhooks what it added.
 */
using ReadyShipper.ViewModels.Main;
using ReadyShipper.Windows.Main;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ReadyShipper.Windows
{
    public class ChildWindow : Window
    {
        /// <summary>
        /// Kept so OnClosed can remove this same delegate; stays null when the owner was attached
        /// in the constructor.
        /// </summary>
        private RoutedEventHandler _mainWindowLoaded;

        public MainWindow OwnerWindow => Owner as MainWindow;

        public ChildWindow()
        {
            ShowInTaskbar = false;
            Owner = MainWindow.Instance.IsLoaded && !MainWindow.Instance.IsClosing ? MainWindow.Instance : null;

            if (Owner != null)
            {
                // Removing before adding leaves exactly one subscription even if the handler was
                // attached already.
                Owner.IsVisibleChanged -= Owner_IsVisibleChanged;
                Owner.IsVisibleChanged += Owner_IsVisibleChanged;
            }
            else if(!MainWindow.Instance.IsClosing)
            {
                _mainWindowLoaded = (sender, args) =>
                {
                    Owner = MainWindow.Instance;
                    Owner.IsVisibleChanged -= Owner_IsVisibleChanged;
                    Owner.IsVisibleChanged += Owner_IsVisibleChanged;
                };
                MainWindow.Instance.Loaded += _mainWindowLoaded;
            }

            IsVisibleChanged += ChildWindow_IsVisibleChanged;
            DataContextChanged += ChildWindow_DataContextChanged;
        }

        protected override void OnClosed(EventArgs e)
        {
            if (_mainWindowLoaded != null)
            {
                MainWindow.Instance.Loaded -= _mainWindowLoaded;
            }
            MainWindow.Instance.IsVisibleChanged -= Owner_IsVisibleChanged;
            base.OnClosed(e);
        }

        private void Owner_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to false hides the child; a non-bool value counts as visible, and a
            // child already hidden is left alone.
            if (((e.NewValue as bool?) ?? true) == false && Visibility != Visibility.Hidden)
            {
                Hide();
            }
        }

        private void ChildWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is IMainWindowViewModelChild viewModel)
            {
                // Null when there is no owner yet or the owner is not a MainWindow.
                viewModel.Owner = OwnerWindow?.ViewModel;
            }
        }

        private void ChildWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Returns while becoming visible; a non-bool value is treated as hidden, so focus is
            // still cleared.
            if ((e.NewValue as bool?) ?? false)
            {
                return;
            }

            var textBoxInFocus = UtilsHelper.FindVisualChildren<System.Windows.Controls.TextBox>(this).Where(p => p.IsFocused).FirstOrDefault();
            if (textBoxInFocus != null)
            {
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(textBoxInFocus), null);
                Keyboard.ClearFocus();
            }
        }

        public void InUIThread(Action action)
        {
            Dispatcher?.Invoke(action);
        }

        public T InUIThread<T>(Func<ChildWindow, T> function)
            where T : class
        {
            // Invoke runs the function synchronously on the UI thread; with no Dispatcher the
            // whole call yields null.
            return Dispatcher?.Invoke(() =>
            {
                return function(this);
            });
        }

        protected void BringToFront()
        {
            // Setting Topmost and clearing it again raises the window above others without leaving
            // it pinned on top.
            Topmost = true;
            Activate();
            Topmost = false;
        }
    }
}
