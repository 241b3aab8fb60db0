/*
 * Rule list window. It loads rules, passes the selected rule to the embedded editor, and creates
 * and deletes rules. Rules can be reordered by dragging within the list. A drag starts on mouse
 * down. While dragging over the list, a drop line appears above or below the hovered item
 * depending on where the selected rule sits. The drop moves the rule in the view model and reloads
 * the list, and every drop-line handler relies on ViewModel.SelectedItem.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using com.nortetor.cordage.plugins.automation;
using ikvm.extensions;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Automation.Rules;
using ReadyShipper.Windows.Dialogs.Confirmation;

namespace ReadyShipper.Windows.Automation.Rules
{
    public partial class RulesWindow : BaseWindow
    {
        public RulesWindow()
        {
            InitializeComponent();
        }

        public RulesViewModel ViewModel =>
            ValidationHelper.CheckNotNull(DataContext as RulesViewModel, null, nameof(ViewModel));

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.ReloadRules();
            SelectFirstItem();
            // When OwnerWindow is null, the editor receives null OrderViews.
            EditorControl.ViewModel.OrderViews = OwnerWindow?.ViewModel.OrderViews.Views;
        }

        private void SelectFirstItem()
        {
            if (ViewModel.Items.Count > 0)
            {
                automationRuleList.SelectedIndex = 0;
            }
        }

        private void button_addRule_Click(object sender, RoutedEventArgs e)
        {
            // The UUID is a fresh GUID string, produced through the Java-style toString extension
            // from ikvm.extensions.
            var ruleItem = new RuleViewModel
            {
                UUID = Guid.NewGuid().toString(), Name = ViewModel.CreateName(), Description = String.Empty
            };

            EditorControl.ViewModel.RuleItem = ruleItem;
            // Saved before the reload so the new rule is in the list. The last index is taken as
            // the new rule, and ScrollIntoView keeps it visible in a long list.
            EditorControl.ViewModel.Save();
            ViewModel.ReloadRules();
            automationRuleList.SelectedIndex = automationRuleList.Items.Count - 1; // select last item
            automationRuleList.ScrollIntoView(automationRuleList.SelectedItem);
        }

        private void _button_ShowHideBuiltInButton_Click(object sender, RoutedEventArgs e)
        {
            // The list is rebuilt and the selection reset to the first rule after the toggle.
            ViewModel.ReloadRules();
            SelectFirstItem();
        }

        private void button_deleteRule_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedItem == null)
            {
                return;
            }

            var confirmationDialog =
                new ConfirmationDialog(
                    "Are you sure you want to permanently delete rule? This operation can't be undone.",
                    "Delete Rule", null, "Delete", "Cancel");
            var result = confirmationDialog.ShowDialog();

            if (result != true)
            {
                return;
            }

            // The rule is deleted by UUID in the automation rule manager, and the settings are
            // saved straight away.
            AutomationRuleManager.getInstance().deleteRuleByUUID(ViewModel.SelectedItem.UUID);
            Settings7.Instance.Save();

            ViewModel.ReloadRules();
            // The editor's reference to the deleted rule is dropped before a new first rule is
            // selected.
            EditorControl.ViewModel.RuleItem = null;
            SelectFirstItem();
        }

        private void _automationRuleList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeleteButton.IsEnabled = ViewModel.HasItemSelected;

            if (ViewModel.SelectedItem == null)
            {
                return;
            }

            EditorControl.ViewModel.RuleItem = ViewModel.SelectedItem;
            ViewModel.OnPropertyChanged("HasItemSelected");
        }

        private void AutomationRulesWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EditorControl.ViewModel.Save();
        }

        private void AutomationRuleList_OnDrop(object sender, DragEventArgs e)
        {
            // Drops whose payload or target is not a RuleViewModel are ignored.
            if (e.Data.GetData(typeof(RuleViewModel)) is not RuleViewModel removedItem)
            {
                return;
            }

            if (automationRuleList.GetDataFromListBox(e.GetPosition(automationRuleList)) is not RuleViewModel targetItem)
            {
                return;
            }

            var removedItemIndex = ViewModel.IndexOf(removedItem);
            var targetIndex = ViewModel.IndexOf(targetItem);

            // Dropping a rule onto itself changes nothing.
            if (removedItemIndex == targetIndex)
            {
                return;
            }

            // Example: dragging the rule at index 0 onto the one at index 2 calls Move(0, 2), then
            // the list is reloaded.
            ViewModel.Move(removedItemIndex, targetIndex);
            ViewModel.ReloadRules();

            var listBox = (ListBox)sender;

            // After a drop, every drop line is hidden.
            foreach (var item in listBox.Items)
            {
                SetDropLineVisibility(listBox, item, Visibility.Hidden);
            }
        }

        private void AutomationRuleList_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var listBox = (ListBox)sender;

            // The property pattern only checks for null: clicks that hit no item start no drag.
            if (listBox.GetDataFromListBox(e.GetPosition(listBox)) is not { } data)
            {
                return;
            }

            // DoDragDrop blocks until the drag ends, so SelectedItem is set only after the drop or
            // the plain click completes.
            DragDrop.DoDragDrop(listBox, data, DragDropEffects.Move);

            ViewModel.SelectedItem = data as RuleViewModel;
        }

        private void AutomationRuleList_OnPreviewDragOver(object sender, DragEventArgs e)
        {
            var listBox = (ListBox)sender;
            // The hovered item's line is shown and every other item's line is hidden, so at most
            // one line is visible.
            var focusedData = listBox.GetDataFromListBox(e.GetPosition(listBox));

            if (focusedData != null)
            {
                SetDropLineVisibility(listBox, focusedData, Visibility.Visible);
            }

            foreach (var item in listBox.Items)
            {
                if (!item.Equals(focusedData))
                {
                    SetDropLineVisibility(listBox, item, Visibility.Hidden);
                }
            }
        }

        private void SetDropLineVisibility(ListBox listBox, object item, Visibility visibility)
        {
            // No line is touched when nothing is selected or for the selected item itself.
            if (ViewModel.SelectedItem == null || ViewModel.SelectedItem.Equals(item))
            {
                return;
            }

            var selectedObjectIndex = ViewModel.IndexOf(ViewModel.SelectedItem);
            // The cast assumes every list item is a RuleViewModel.
            var itemToCheck = (RuleViewModel)item;

            // Example: with the selected rule at index 3, hovering index 1 uses DropLineUp. With
            // the selected rule at index 1, hovering index 3 uses DropLineDown.
            var border = GetDropLine(listBox, item, selectedObjectIndex > ViewModel.IndexOf(itemToCheck));

            if (border != null)
            {
                border.Visibility = visibility;
            }
        }

        private Border GetDropLine(ListBox listBox, object item, bool isUp)
        {
            // Returns null if the item has no generated container, for example when scrolled out
            // of a virtualized list.
            return (listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem).FindVisualChild<Border>(
                isUp ? "DropLineUp" : "DropLineDown");
        }

        /// <summary>
        /// Releasing the mouse button hides any drop lines still showing.
        /// </summary>
        private void AutomationRuleList_OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var listBox = (ListBox)sender;

            foreach (var item in listBox.Items)
            {
                SetDropLineVisibility(listBox, item, Visibility.Hidden);
            }
        }
    }
}
