using System.Windows.Controls;
using System.Windows.Input;

namespace ReadyShipper.Utils
{
    public static class DataGridUtils
    {
        /// <summary>
        /// Selects and focuses one cell of the grid. Indexes outside the rows or columns select
        /// nothing.
        /// </summary>
        public static void SelectCellByIndex(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            if (dataGrid == null || rowIndex < 0 || rowIndex >= dataGrid.Items.Count ||
                columnIndex < 0 || columnIndex >= dataGrid.Columns.Count)
            {
                return;
            }

            var item = dataGrid.Items[rowIndex];
            var cellInfo = new DataGridCellInfo(item, dataGrid.Columns[columnIndex]);

            if (dataGrid.SelectionUnit == DataGridSelectionUnit.FullRow)
            {
                dataGrid.SelectedItem = item;
            }
            else
            {
                dataGrid.SelectedCells.Clear();
                dataGrid.SelectedCells.Add(cellInfo);
            }

            dataGrid.CurrentCell = cellInfo;
            dataGrid.ScrollIntoView(item, dataGrid.Columns[columnIndex]);

            // The row exists only once it is generated, so the focus is moved after the layout
            // pass that ScrollIntoView started.
            dataGrid.UpdateLayout();
            if (dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) is DataGridRow row &&
                dataGrid.Columns[columnIndex].GetCellContent(row)?.Parent is DataGridCell cell)
            {
                cell.Focus();
                Keyboard.Focus(cell);
            }
        }
    }
}
