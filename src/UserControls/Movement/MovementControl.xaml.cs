/*
 * Code-behind for a panel that moves order items between boxes. It binds to an InspectorViewModel,
 * forwards drag-over and drop to it, and sends add, remove and split requests to
 * MainWindow.Instance.InspectorPanel, with the control disabled while each such call runs. It also
 * keeps at most one item selected across its several list boxes and toggles box selection when a
 * box header is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using ReadyShipper.ViewModels.Inspector;
using ReadyShipper.ViewModels.Inspector.Sections;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.UserControls.Movement
{
    /// <summary>
    /// Interaction logic for MovementControl.xaml
    /// </summary>
    public partial class MovementControl : IDropTarget
    {
        /// <summary>
        /// Holds at most one entry, the list box that last raised a selection change, so a change
        /// in another list box can clear that one's selection.
        /// </summary>
        private readonly List<Tuple<ListBox, OrderItemDetailsViewModel>> _selectedItems = new List<Tuple<ListBox, OrderItemDetailsViewModel>>();

        public MovementControl(InspectorViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void _closeImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MovementHelper.SwitchMovementMode(this);
        }

        private void _addBoxButton_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            MainWindow.Instance.InspectorPanel.AddBoxWithoutItem();
            IsEnabled = true;
        }

        private void removeBoxesButton_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;
            try
            {
                MainWindow.Instance.InspectorPanel.RemoveSelectedBoxes();
            }
            finally
            {
                // The finally block restores IsEnabled even when the removal throws.
                IsEnabled = true;
            }
        }

        void IDropTarget.DragEnter(IDropInfo dropInfo)
        {
        }

        void IDropTarget.DragLeave(IDropInfo dropInfo)
        {
        }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            IsEnabled = false;
            (DataContext as InspectorViewModel)?.DragOver(dropInfo);
            IsEnabled = true;
        }

        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            IsEnabled = false;
            (DataContext as InspectorViewModel)?.Drop(dropInfo);
            IsEnabled = true;
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Example: selecting in list A and then in list B sets A's SelectedItem to null,
            // clears the record and stores B; a second change in A itself doesn't clear A.
            if (_selectedItems.Count == 1)
            {
                if (!ReferenceEquals(_selectedItems.First().Item1, sender))
                    _selectedItems.First().Item1.SelectedItem = null;
                _selectedItems.Clear();
            }

            if (!(sender is ListBox listBox))
                return;

            _selectedItems.Add(new Tuple<ListBox, OrderItemDetailsViewModel>(listBox, listBox.SelectedItem as OrderItemDetailsViewModel));
        }

        private void _boxHeaderPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Header clicks toggle selection only for elements whose Tag is a BoxDetailsViewModel
            // that doesn't report IsBoxSelectable as false.
            if (!((sender as FrameworkElement)?.Tag is BoxDetailsViewModel item) || item.IsBoxSelectable == false)
                return;
            item.IsSelected = !item.IsSelected;
        }

        private void splitOrderButton_Click(object sender, RoutedEventArgs e)
        {
            IsEnabled = false;

            try
            {
                MainWindow.Instance.InspectorPanel.MoveSelectedBoxesIntoNewOrder();
            }
            finally
            {
                IsEnabled = true;
            }
        }
    }
}
