/*
 * Code-behind for the import contents view. It creates one ImportContentsViewModel and uses that
 * same instance as the DataContext and as the ViewModel property.
 */
using System.Windows.Controls;
using ReadyShipper.ViewModels.Import;

namespace ReadyShipper.UserControls.Import
{
    /// <summary>
    /// Interaction logic for ContentsControl.xaml
    /// </summary>
    public partial class ContentsControl : UserControl
    {
        public ContentsControl()
        {
            this.InitializeComponent();
            this.DataContext = this.ViewModel = new ImportContentsViewModel();
        }

        public ImportContentsViewModel ViewModel { get; }
    }
}
