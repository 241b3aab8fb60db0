/*
 * Code-behind for the export contents view. It creates one ExportContentsViewModel and uses that
 * same instance as the DataContext and as the ViewModel property.
 */
using System.Windows.Controls;
using ReadyShipper.ViewModels.Export;


namespace ReadyShipper.UserControls.Export
{
    /// <summary>
    /// Interaction logic for ContentsControl.xaml
    /// </summary>
    public partial class ContentsControl : UserControl
    {
        public ContentsControl()
        {
            this.InitializeComponent();
            // The view model is assigned after InitializeComponent, so bindings declared in the
            // XAML resolve against it as soon as it is set.
            this.DataContext = this.ViewModel = new ExportContentsViewModel();
        }

        public ExportContentsViewModel ViewModel { get; }
    }
}
