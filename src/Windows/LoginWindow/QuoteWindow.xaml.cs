/*
 * Scalable quote window that binds itself to a newly created QuoteViewModel after loading its
 * XAML.
 */
using System.Windows;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Login;

namespace ReadyShipper.Windows.LoginWindow
{
    public partial class QuoteWindow : ScalableWindow
    {
        public QuoteWindow()
        {
            InitializeComponent();
            DataContext = new QuoteViewModel();
        }
    }
}
