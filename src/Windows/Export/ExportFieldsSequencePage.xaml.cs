/*
 * Lets the user reorder the export map's linked columns. Navigating gives the view model the map
 * and reloads its columns each time the page is entered. The up and down buttons shift the
 * selected column through the view model, so each move lands on the map at once and the back
 * button has nothing left to undo.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportFieldsSequencePage.xaml: the order the linked columns are
    /// written in.
    /// </summary>
    public partial class ExportFieldsSequencePage : Page, IMapWizardPage, IMapWizardNavigation, IMapWizardGoBackNavigation
    {
        public ExportFieldsSequenceViewModel ViewModel { get; }

        public ExportFieldsSequencePage()
        {
            // The view model exists before InitializeComponent, so the markup's bindings find it
            // as soon as they are created.
            DataContext = ViewModel = new ExportFieldsSequenceViewModel();
            InitializeComponent();
        }

        public bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ExportMapWizardPages) page;
            ViewModel.Map = map;
            ViewModel.LoadColumns();
            // This page never vetoes navigation, whatever the map holds.
            return true;
        }

        public void Navigated()
        {
            // nothing
        }

        public void GoBackButtonClickedHandler()
        {
            // nothing: every move is already on the map
        }

        private void btnMoveUpClick(object sender, RoutedEventArgs e)
        {
            // A step of -1 is the opposite of the Move Down button's step of 1.
            ViewModel.MoveSelectedColumn(-1);
        }

        private void btnMoveDownClick(object sender, RoutedEventArgs e)
        {
            ViewModel.MoveSelectedColumn(1);
        }
    }
}
