/*
 * Options step of the import wizard. ImportViewModel gives typed access by casting the base
 * ViewModel, which holds because the constructor supplies an ImportOptionsViewModel. Navigating
 * records the current step, then defers to the base.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
  /// <summary>
  /// Interaction logic for ImportOptionsPage.xaml
  /// </summary>
  public partial class ImportOptionsPage : MapOptionsPage
  {
      public ImportOptionsViewModel ImportViewModel => (ImportOptionsViewModel) ViewModel;

      public ImportOptionsPage()
        : base(new ImportOptionsViewModel())
      {
         InitializeComponent();
      }

      public override bool Navigating(IMap map, byte page)
      {
          ctrlContent.ViewModel.SelectedPage = (ImportMapWizardPages) page;
          return base.Navigating(map, page);
      }
    }
}
