/*
 * The export wizard's introduction page shows the current step in the shared header and accepts
 * every navigation. It does not call the base Navigating and does not use the map.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportIntroductionPage.xaml
    /// </summary>
    public partial class ExportIntroductionPage : Introduction
    {
        public ExportIntroductionPage()
        {
            DataContext = new IntroductionViewModel();
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ExportMapWizardPages) page;
            return true;
        }
    }
}
