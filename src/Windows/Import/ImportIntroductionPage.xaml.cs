/*
 * Introduction step of the import wizard. DataContext is set before InitializeComponent so
 * bindings find it at load. Navigating only records the current step in ctrlContent.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportIntroductionPage.xaml
    /// </summary>
    public partial class ImportIntroductionPage: Introduction
    {
        public ImportIntroductionPage()
        {
            DataContext = new IntroductionViewModel();
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ImportMapWizardPages) page;
            // The base page is not called, so navigation here is always allowed.
            return true;
        }
    }
}
