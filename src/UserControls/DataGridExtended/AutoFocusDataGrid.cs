/*
 * Extends DataGrid so that reaching a cell puts it into editing with its text box focused, and so
 * that Up and Down move keyboard focus to the neighbouring element instead of using the grid's own
 * row navigation. Both handlers map CurrentCell to its DataGridCell through GetDataGridCell.
 * Outside FullRow selection, a cell change goes through FocusFirstElementDown, which selects and
 * edits the cell and then queues ScheduleFocus on the dispatcher; in FullRow mode only the row is
 * selected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Controls;

namespace ReadyShipper.UserControls.DataGridExtended
{
    public class AutoFocusDataGrid : DataGrid
    {
        public AutoFocusDataGrid()
        {
            CurrentCellChanged += AutoFocusDataGrid_CurrentCellChanged;

            PreviewKeyDown += AutoFocusDataGrid_PreviewKeyDown;
        }

        private void AutoFocusDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is AutoFocusDataGrid grid))
                return;

            if (e.Key != Key.Down && e.Key != Key.Up)
                return;

            var cellInfo = grid.CurrentCell;

            // A ComboBox in the current cell leaves Up and Down unhandled, so the default key
            // handling still reaches it.
            if (GetDataGridCell(cellInfo).FindVisualChildren<ComboBox>().FirstOrDefault() != null)
            {
                return;
            }

            ProcceedAsOrdinalControl(e);
        }

        private void ProcceedAsOrdinalControl(KeyEventArgs e)
        {
            var uiElement = e.OriginalSource as UIElement;

            var arrowKey = new TraversalRequest(GetArrowKey(e));

            // Handling the preview event stops the grid's own KeyDown navigation from also acting
            // on the key.
            e.Handled = true;

            SelectedCells.Clear();

            _ = uiElement?.MoveFocus(arrowKey);
        }

        private static FocusNavigationDirection GetArrowKey(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    return FocusNavigationDirection.Up;
                case Key.Down:
                    return FocusNavigationDirection.Down;
                default:
                    return FocusNavigationDirection.Up;
            }
        }

        /// <summary>
        /// Returns null when the cell has no column, when no content is generated for the item, or
        /// when the content's parent isn't a DataGridCell.
        /// </summary>
        public DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            var cellContent = cellInfo.Column?.GetCellContent(cellInfo.Item);

            return cellContent?.Parent as DataGridCell;
        }

        public async void FocusFirstElementDown(DataGridCell cell, bool forceSelection = false)
        {
            if (cell == null)
                return;

            // Unless forced, an already selected cell is left alone, so repeated cell changes
            // don't restart editing.
            if (forceSelection == false && cell.IsSelected)
            {
                return;
            }

            cell.IsSelected = true;
            cell.IsEditing = true;

            // Background priority runs ScheduleFocus after higher-priority dispatcher work such as
            // layout, which gives the editing template a chance to build its TextBox first.
            await Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<DataGridCell>(ScheduleFocus), cell);
        }

        public void ScheduleFocus(DataGridCell cell)
        {
            cell.FindVisualChildren<TextBox>().FirstOrDefault()?.Focus();
        }

        private void AutoFocusDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridColumn column = (sender as AutoFocusDataGrid)?.CurrentCell.Column;
            // Cells in the first displayed column are never auto-edited.
            if (column == null || column.DisplayIndex == 0)
                return;

            var cell = GetDataGridCell((sender as AutoFocusDataGrid).CurrentCell);

            if (cell == null || cell.IsEditing || cell.IsReadOnly)
                return;

            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            var dataGrid = UtilsHelper.FindVisualParent<DataGrid>(cell);
            if (dataGrid == null)
                return;

            // In Cell selection the cell is selected, edited and its text box focused; in FullRow
            // selection only the containing row gets selected.
            if (dataGrid.SelectionUnit != DataGridSelectionUnit.FullRow)
            {
                FocusFirstElementDown(cell);
            }
            else
            {
                var row = UtilsHelper.FindVisualParent<DataGridRow>(cell);
                if (row != null)
                    if (!row.IsSelected)
                        row.IsSelected = true;
            }
        }
    }
}
