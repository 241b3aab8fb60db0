/*
 * Dialog for editing a ViewSettingsViewModel, either a new one or one supplied by the caller,
 * which becomes the DataContext. Typing in the search box asks the view model to mark matching
 * entries. OK and Cancel set DialogResult to true or false.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.ViewModels;

namespace ReadyShipper.Windows
{
    public partial class ViewSettingsWindow : BaseWindow
    {
        private ViewSettingsViewModel _viewModel;

        public ViewSettingsWindow()
        {
            InitializeComponent();
            this.DataContext = _viewModel = new ViewSettingsViewModel();
        }

        public ViewSettingsWindow(ViewSettingsViewModel viewSettings)
        {
            InitializeComponent();
            this.DataContext = _viewModel = viewSettings;

            // Only this overload clears the search on close. Clearing changes the text, so
            // MarkMatched runs again with an empty string.
            Closing += (o, e) =>
            {
                _searchTextbox.Clear();
            };
            _buttonOk.Focus();
        }

        private void _searchTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.MarkMatched(_searchTextbox.Text);
        }

        private void _buttonOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
