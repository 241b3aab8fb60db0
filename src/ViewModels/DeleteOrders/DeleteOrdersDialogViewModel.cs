/*
 * Holds an order count for a dialog and raises a change notice only when the new value differs.
 * Inside the XAML designer, the constructor fills in a sample count of 6 for previewing.
 */
using System.ComponentModel;
using System.Windows;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.DeleteOrders
{
    public class DeleteOrdersDialogViewModel : PropertyNotifier
    {
        private int _count;
        public int Count
        {
            get => _count;
            set
            {
                if (_count == value) return;
                _count = value;
                OnPropertyChanged();
            }
        }

        public DeleteOrdersDialogViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                FillViewModelWithTestData();
        }

        private void FillViewModelWithTestData()
        {
            Count = 6;
        }
    }
}
