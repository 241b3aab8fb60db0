/*
 * Code-behind for a DockPanel insurance view whose ViewModel property reads DataContext as an
 * InsuranceViewModel, checked through ValidationHelper.CheckNotNull.
 */
using System.Windows.Controls;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Insurance;

namespace ReadyShipper.Windows.Insurance
{
    public partial class InsuranceWindow : DockPanel
    {
        public InsuranceViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as InsuranceViewModel,
            null, nameof(ViewModel));

        public InsuranceWindow()
        {
            InitializeComponent();
        }
    }
}
