/*
 * Rule editor panel. Buttons add and remove filters and actions through the view model. Key
 * presses in the hotkey box become a "Ctrl+Shift+Alt+Key" string that is checked against the
 * registered automation rules. The grid passes mouse-wheel scrolling up to its parent, and a newly
 * added filter is located in the filter tree and selected. Per-filter buttons carry their
 * FilterViewModel in Tag, which tells the handlers which filter to act on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Automation.Rules;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.Windows.Automation.Rules
{
    public partial class RuleEditorControl : DockPanel
    {
        public RuleEditorControl()
        {
            InitializeComponent();
        }

        public RuleEditorViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as RuleEditorViewModel, null, nameof(ViewModel));

        private void _buttonAddFilter_Click(object sender, RoutedEventArgs e)
        {
            // Passing null adds a top-level filter; BtnAddMore_OnClick passes an existing filter
            // instead.
            FindFilterAndSelect(ViewModel.AddNewFilterTo(null));
        }

        private void _buttonAddAction_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddNewAction();
        }

        private void _buttonDeleteAction_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.DeleteSelectedAction();
        }

        private void _buttonInfoAction_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new TemplateInfoDialog();

            dlg.ShowDialog();
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e) => e.Cancel = true;

        private void HotkeyPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The key is always marked handled, so the text box never inserts the typed character
            // itself; only this handler writes its text.
            e.Handled = true;

            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;

            switch (key)
            {
                // A lone modifier press changes nothing, so holding Ctrl shows nothing until a key
                // such as S arrives.
                case Key.LeftShift:
                case Key.RightShift:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftAlt:
                case Key.RightAlt:
                case Key.LWin:
                case Key.RWin: return;
            }

            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                // Delete or Backspace with no modifier clears the hotkey; with a modifier they are
                // recorded as keys, giving for example "Ctrl+Delete".
                if (key == Key.Delete || key == Key.Back)
                {
                    HotkeyTextBox.Text = String.Empty;

                    return;
                }
            }

            var stringBuilder = String.Empty;

            // Modifiers are appended in the fixed order Ctrl, Shift, Alt, so pressing Alt+Ctrl+F
            // yields "Ctrl+Alt+F". The Windows key is never included.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                stringBuilder += "Ctrl+";
            }

            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                stringBuilder += "Shift+";
            }

            if ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
            {
                stringBuilder += "Alt+";
            }

            stringBuilder += key.ToString();

            // The warning is computed even for a combination that IsAllowed rejects; a rejected
            // combination leaves the box empty.
            ViewModel.HotkeyWarningMessage =
                HotkeyViewModel.GetWarning(stringBuilder, MainWindow.Instance.RegisteredAutomationRules.ToList());
            HotkeyTextBox.Text = HotkeyViewModel.IsAllowed(stringBuilder) ? stringBuilder : String.Empty;
        }

        private void HotkeyTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Drops a warning left by a rejected combination once the box is left empty.
            if (String.IsNullOrWhiteSpace(HotkeyTextBox.Text))
            {
                ViewModel.HotkeyWarningMessage = null;
            }
        }

        private void DataGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marks the original event handled and raises a fresh MouseWheel event on the logical
            // parent, so the surrounding content scrolls instead of the grid. An event that is
            // already handled is left alone.
            if (e.Handled)
            {
                return;
            }

            e.Handled = true;

            var wheelEventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };

            // If the sender is not a Control, or its parent is not a UIElement, the wheel event is
            // dropped.
            var parent = (sender as Control)?.Parent as UIElement;

            parent?.RaiseEvent(wheelEventArgs);
        }

        private void BtnRemoveFilter_OnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as Button)?.Tag is not FilterViewModel filterView)
            {
                return;
            }

            ViewModel.RemoveFilter(filterView);
        }

        private void BtnAddMore_OnClick(object sender, RoutedEventArgs e)
        {
            if ((sender as Button)?.Tag is not FilterViewModel filterView)
            {
                return;
            }

            FindFilterAndSelect(ViewModel.AddNewFilterTo(filterView));
        }

        /// <summary>
        /// Depth-first search through generated containers. It checks the direct children first,
        /// then recurses into each child container. Only items whose containers have been generated
        /// are reached, so a filter under an ungenerated node yields null.
        /// </summary>
        private TreeViewItem FindItemBy(FilterViewModel filter, ItemsControl parentItem)
        {
            if (parentItem.ItemContainerGenerator.ContainerFromItem(filter) is TreeViewItem item)
            {
                return item;
            }

            // The foreach casts every tree item to FilterViewModel and throws on an item of any
            // other type.
            foreach (FilterViewModel item1 in parentItem.Items)
            {
                item = parentItem.ItemContainerGenerator.ContainerFromItem(item1) as TreeViewItem;

                if (item != null)
                {
                    item = FindItemBy(filter, item);

                    if (item != null)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        private void FindFilterAndSelect(FilterViewModel filter)
        {
            // The search starts at the tree root. If the filter's container is not found, nothing
            // is selected or focused.
            var item = FindItemBy(filter, TvFilters);

            if (item == null)
            {
                return;
            }

            item.IsSelected = true;
            item.Focus();
        }
    }
}
