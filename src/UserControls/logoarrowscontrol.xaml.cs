/*
 * Code-behind for a user control defined wholly in its XAML; the constructor only loads that
 * markup through InitializeComponent.
 */
using ReadyShipper.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ReadyShipper.UserControls
{
    /// <summary>
    /// Interaction logic for LogoArrowsControl.xaml
    /// </summary>
    public partial class LogoArrowsControl : UserControl
    {

        public LogoArrowsControl()
        {
            InitializeComponent();
        }

    }
}
