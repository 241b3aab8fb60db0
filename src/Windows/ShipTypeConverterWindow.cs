/*
 * Edits a list of ship-type conversion criteria in a data grid through one shared window instance.
 * The view model takes the main window's packaging names at construction, reloads each time the
 * window becomes visible, and saves when the user closes it. The close is cancelled and the window
 * hidden so the instance can be shown again. Adding a row schedules a background-priority step
 * that puts the new last row into edit mode with its text selected. A pair of text boxes in one
 * grid pushes both bindings to the source only once focus has left both.
 */
using System;
using System.Linq;
using System.Windows;

using ReadyShipper.Utils;
using ReadyShipper.Windows.Main;

using Xceed.Wpf.AvalonDock.Controls;

namespace ReadyShipper.Windows
{
    public partial class ShipTypeConverterWindow : BaseWindow
    {
        private static object _locker = new object();
        private static ShipTypeConverterWindow _instance;

        public static ShipTypeConverterWindow Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The second null test inside the lock stops two threads that both saw null
                    // from each creating a window.
                    lock (_locker)
                    {
                        if (_instance == null)
                            _instance = new ShipTypeConverterWindow();
                    }
                }
                return _instance;
            }
        }

        private ViewModels.ShipTypeConverter.ShipTypeConverterViewModel ViewModel =>
            (DataContext as ViewModels.ShipTypeConverter.ShipTypeConverterViewModel).CheckNotNull(null, nameof(ViewModel));

        public ShipTypeConverterWindow()
        {
            InitializeComponent();
            ViewModel.PackagingNames = MainWindow.Instance.ViewModel.PackagingNames;
            Closing += ShipTypeConverterWindow_Closing;
            IsVisibleChanged += ShipTypeConverterWindow_IsVisibleChanged;
        }

        private void ShipTypeConverterWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The view model reloads only when the window becomes visible, not when it is hidden.
            if (e.NewValue as bool? == true)
            {
                ViewModel.Load();
            }
        }

        private void ShipTypeConverterWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window is hidden before Save runs, and cancelling the close keeps the shared
            // instance reusable.
            Hide();
            ViewModel.Save();
            e.Cancel = true;
        }

        private void _buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the row's criteria. Any other context gives
            // null, which is passed on to DeleteCriteria.
            var criteriaViewModel =
                (sender as FrameworkElement)?.DataContext as ViewModels.ShipTypeConverter.ShipTypeConverterViewModel
                    .CriteriaViewModel;
            ViewModel.DeleteCriteria(criteriaViewModel);
        }

        private async void _buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.AddNewCriteria();
            // Background priority runs the edit step after pending layout and rendering, so the
            // newly added row exists in the grid by then.
            await Dispatcher.BeginInvoke((Action) BeginEditLastRowFirstColumn,
                System.Windows.Threading.DispatcherPriority.Background);
        }

        private void BeginEditLastRowFirstColumn()
        {
            if (criteriaDataGrid.Items.Count < 1 || criteriaDataGrid.Columns.Count < 1)
                return;
            var cellInfo = new System.Windows.Controls.DataGridCellInfo(
                criteriaDataGrid.Items[criteriaDataGrid.Items.Count - 1],
                criteriaDataGrid.Columns[1]);

            criteriaDataGrid.SelectedCells.Clear();
            criteriaDataGrid.SelectedCells.Add(cellInfo);
            // SelectedItem is cleared before CurrentCell is set, then set to the current cell's
            // item, which leaves the new row both current and selected.
            criteriaDataGrid.SelectedItem = null;
            criteriaDataGrid.CurrentCell = cellInfo;
            criteriaDataGrid.SelectedItem = criteriaDataGrid.CurrentCell.Item;

            criteriaDataGrid.BeginEdit();

            // After BeginEdit the cell holds its editing content. Focus moves into it, and the
            // first text box's text is selected so typing replaces it.
            var cell = criteriaDataGrid.GetDataGridCell(cellInfo);
            criteriaDataGrid.FocusFirstElementDown(cell);
            cell.FindVisualChildren<System.Windows.Controls.TextBox>().FirstOrDefault()?.SelectAll();
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            // The nearest enclosing Grid holds the pair of text boxes named part1 and part2.
            var stackPanel = textBox?.GetParentOfType<System.Windows.Controls.Grid>();
            if (stackPanel == null)
                return;

            var part1 = stackPanel.FindName("part1") as System.Windows.Controls.TextBox;
            var part2 = stackPanel.FindName("part2") as System.Windows.Controls.TextBox;

            if (part1 == null || part2 == null)
                return;

            // Moving focus between the two parts commits nothing. The update waits until neither
            // part has keyboard focus.
            if (part1.IsKeyboardFocused || part2.IsKeyboardFocused)
                return;

            part2.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
            part1.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
        }
    }
}
