/*
 * Hosts a tree view whose context-menu items set IsChecked to true or false on the
 * TreeNodeViewModel bound as DataContext; when the DataContext is any other type or null, the
 * click does nothing.
 */
using System.Windows.Controls;
using ReadyShipper.ViewModels;

namespace ReadyShipper.UserControls
{
    public partial class TreeViewControl 
    {
        #region Initialization

        public TreeViewControl()
        {
            InitializeComponent();
        }

        #endregion

        private void _miCheckAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is TreeNodeViewModel viewModel)
            {
                viewModel.IsChecked = true;
            }
        }

        private void _miUncheckAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is TreeNodeViewModel viewModel)
            {
                viewModel.IsChecked = false;
            }
        }
    }
}
