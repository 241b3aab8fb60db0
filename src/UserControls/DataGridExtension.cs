/*
 * Extension methods estimate the visible row range of a DataGrid from its inner ScrollViewer and
 * put keyboard focus back on the last selected row. ComboBoxExtended skips selection-change
 * handling while its items change, and while its parent's items change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ReadyShipper.UserControls
{
    /// <summary>
    /// DataGrid extensions
    /// </summary>
    public static class DataGridExtension
    {
        /// <summary>
        /// Item-based scrolling makes VerticalOffset a row count; pixel scrolling divides it by
        /// RowHeight, so offset 120 with 24-pixel rows gives row 5. Null when no ScrollViewer is
        /// found.
        /// </summary>
        public static int? GetFirstVisibleRowIndex(this DataGrid dataGrid)
        {
            var scrollViewer = UtilsHelper.FindVisualChild<ScrollViewer>(dataGrid);
            if (scrollViewer == null)
                return null;

            var firstVisibleItemIndex = (int)scrollViewer.VerticalOffset;

            if (!scrollViewer.CanContentScroll)
                firstVisibleItemIndex /= (int)dataGrid.RowHeight;

            return firstVisibleItemIndex;
        }

        public static int? GetLastVisibleRowIndex(this DataGrid dataGrid)
        {
            var scrollViewer = UtilsHelper.FindVisualChild<ScrollViewer>(dataGrid);
            if (scrollViewer == null)
                return null;

            // Offset plus viewport height, clamped to the last index: offset 10 and a 15-row
            // viewport give 25, cut to 19 for 20 items, or -1 when the grid is empty.
            var lastVisibleItemIndex = (int)(scrollViewer.VerticalOffset + scrollViewer.ViewportHeight);

            if (!scrollViewer.CanContentScroll)
                lastVisibleItemIndex /= (int)dataGrid.RowHeight;

            return Math.Min(lastVisibleItemIndex, dataGrid.Items.Count - 1);
        }

        public static void UpdateLayoutAndPersistFocus(this DataGrid dataGrid)
        {
            // Acts only when focus is already inside the grid and a selection exists.
            if (!dataGrid.IsKeyboardFocusWithin || dataGrid.SelectedItems.Count == 0) return;

            // Layout runs first so the last selected item's row container can exist; a row that
            // was not generated gives null and ends the method.
            dataGrid.UpdateLayout();

            var row = dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.SelectedItems[dataGrid.SelectedItems.Count - 1]) as DataGridRow;
            if (row == null) return;
            row.Focus();

            Keyboard.Focus(row);

            var presenter = UtilsHelper.FindVisualChild<DataGridCellsPresenter>(row);
            var cell = presenter?.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
            cell?.Focus();
        }
    }

    #region ComboBoxExtended
    public class ComboBoxExtended : ComboBox
    {
        public static readonly DependencyProperty ParentComboBoxProperty = DependencyProperty.Register(nameof(ParentComboBox),
                                                                                                       typeof(ComboBoxExtended),
                                                                                                       typeof(ComboBoxExtended),
                                                                                                       new PropertyMetadata(null));

        public static readonly DependencyProperty KeepValueProperty = DependencyProperty.Register(nameof(KeepValue),
                                                                                                  typeof(bool),
                                                                                                  typeof(ComboBoxExtended),
                                                                                                  new PropertyMetadata(true));
        private bool _isIgnored;

        public bool IsSelectionChangedIgnored => this._isIgnored;

        public ComboBoxExtended ParentComboBox
        {
            get => (ComboBoxExtended)this.GetValue(ParentComboBoxProperty);
            set => this.SetValue(ParentComboBoxProperty, value);
        }

        public bool KeepValue
        {
            get => (bool)this.GetValue(KeepValueProperty);
            set => this.SetValue(KeepValueProperty, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (this._isIgnored) return;
            // A child combo also ignores its own changes while its parent is inside that same
            // item-change window.
            if (this.ParentComboBox?.IsSelectionChangedIgnored == true) return;

            base.OnSelectionChanged(e);
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // With KeepValue true, selection changes raised while the base class processes the
            // item change are swallowed; finally clears the flag even if it throws.
            this._isIgnored = this.KeepValue;

            try
            {
                base.OnItemsChanged(e);
            }
            finally
            {
                this._isIgnored = false;
            }
        }

        public void RaiseStyleSelectorChangedEvent()
        {
            // Passes the current selector as both old and new value, running the inherited change
            // hook without changing the property.
            this.OnItemContainerStyleSelectorChanged(this.ItemContainerStyleSelector, this.ItemContainerStyleSelector);
        }
    }
    #endregion
}
