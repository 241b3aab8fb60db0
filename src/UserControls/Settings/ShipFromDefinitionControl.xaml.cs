/*
 * Code-behind for a list of ship-from entries. The Add and Delete buttons call the view model and
 * then move the list selection. A More button opens its context menu below itself. Delete is
 * enabled only while the selected item exists and is not a DefaultShipFrom.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Settings;

namespace ReadyShipper.UserControls.Settings
{
    /// <summary>
    /// Логика взаимодействия для ShipFromDefinitionControl.xaml
    /// </summary>
    public partial class ShipFromDefinitionControl
    {
        /// <summary>
        /// DataContext is cast on every access, and ValidationHelper.CheckNotNull is given null
        /// when the context is not a ShipFromDefinitionViewModel.
        /// </summary>
        public ShipFromDefinitionViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as ShipFromDefinitionViewModel, null, nameof(ViewModel));

        public ShipFromDefinitionControl()
        {
            InitializeComponent();
        }

        private void MoreButton_OnClick(object sender, RoutedEventArgs e)
        {
            MoreButton.ContextMenu.IsEnabled = true;
            // The placement target and mode are set before IsOpen, so the menu opens under the
            // button.
            MoreButton.ContextMenu.PlacementTarget = MoreButton;
            MoreButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            MoreButton.ContextMenu.IsOpen = true;
        }

        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddNewShipFrom();
            // Selects the last item: with 3 items after adding, index 2 is selected.
            _shipFromList.SelectedIndex = _shipFromList.Items.Count - 1;
        }
        
        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The selection resets to the first item only when RemoveSelected returns true.
            if(ViewModel.RemoveSelected())
                _shipFromList.SelectedIndex = 0;
        }

        private void ListBoxItemMouseDown_OnHandler(object sender, MouseButtonEventArgs e)
        { _shipFromList_OnSelectionChanged(e, null); }

        private void _shipFromList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        { DeleteButton.IsEnabled = _shipFromList.SelectedItem is not null and not DefaultShipFrom; }
    }
}
