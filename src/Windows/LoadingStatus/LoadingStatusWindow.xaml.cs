/*
 * Single status window that shows a message and progress image over the main window's GridStub
 * area. ShowStatus binds a fresh LoadingStatusViewModel and repositions the window each time.
 * HideStatus only makes it transparent, so the same window stays shown and is reused through the
 * lazily created Instance.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using ReadyShipper.ViewModels.LoadingStatus;
using ReadyShipper.Utils;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.Windows.LoadingStatus
{
    /// <summary>
    /// Interaction logic for LoadingStatusWindow.xaml
    /// </summary>
    public partial class LoadingStatusWindow : ChildWindow
    {
        private static LoadingStatusWindow _instance;
        public static LoadingStatusWindow Instance => _instance ?? (_instance = new LoadingStatusWindow());

        public void ShowStatus(string text, BitmapImage progressImage)
        {
            var model = new LoadingStatusViewModel(text, progressImage);

            DataContext = null;
            DataContext = model;

            RecalculatePositionAndShow();
        }

        private void RecalculatePositionAndShow()
        {
            var gridStub = MainWindow.Instance.GridStub;
            // PointToScreen needs the stub to be connected to a presentation source, so a stub
            // that is unattached or hidden skips showing.
            if (PresentationSource.FromVisual(gridStub) == null || !gridStub.IsVisible)
            {
                return;
            }

            var relative = gridStub.PointToScreen(new Point(0, 0));

            // Screen pixels are divided back into window units: a stub at screen y 800 with factor
            // 1.25 gives Top 640.
            var scaleFactor = WpfScreen.GetFontScaleFactor(MainWindow.Instance);
            Left = relative.X / scaleFactor;
            Top = relative.Y / scaleFactor;

            if (!double.IsNaN(ActualHeight))
            {
                // Moves the window up so its bottom edge lines up with the stub's bottom: a window
                // 60 high over a stub 40 high at Top 640 ends at 620.
                Top -= ActualHeight - gridStub.ActualHeight; 
            }

            Width = gridStub.ActualWidth;

            Opacity = 1;
            Show();
        }

        public void ShowTransparentOnInitialize()
        {
            Opacity = 0;
            Show();
        }

        private LoadingStatusWindow()
        {
            InitializeComponent();
        }

        public void HideStatus()
        {
            Opacity = 0;
        }
    }
}
