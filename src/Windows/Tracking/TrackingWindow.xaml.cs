/*
 * Shows tracking information from the TrackingInformationViewModel in the DataContext. The
 * previous and next buttons step the view model's CurrentPage down or up by one, and this code
 * makes no bounds check.
 */
using System.Windows;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Tracking;

namespace ReadyShipper.Windows.Tracking
{
    /// <summary>
    /// Логика взаимодействия для TrackingWindow.xaml
    /// </summary>
    public partial class TrackingWindow
    {
        public TrackingInformationViewModel ViewModel =>
            (DataContext as TrackingInformationViewModel).CheckNotNull(null, nameof(ViewModel));

        public TrackingWindow()
        {
            InitializeComponent();
        }

        private void Button_Click_PreviousPage(object sender, RoutedEventArgs e)
        {
            ViewModel.CurrentPage--;
        }

        private void Button_Click_NextPage(object sender, RoutedEventArgs e)
        {
            ViewModel.CurrentPage++;
        }
    }
}
