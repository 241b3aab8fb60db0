/*
 * Runs the order import wizard as one window that keeps a single instance of each page and swaps
 * them into its frame. Show, the main-page and next/previous helpers and the back button all go
 * through NavigateTo. NavigateTo maps a wizard step to its page, lets that page veto the move, and
 * then updates the frame, the title and the back button. The view model holds the shared state:
 * CurrentPage and SelectedMap, and it also works out the next and previous steps. Closing only
 * hides the window, once a running import is cancelled or the user chooses to keep it.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.Main;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// The order import wizard: one window, created on first access and hidden instead of closed,
    /// that moves between the import pages.
    /// </summary>
    public partial class ImportOrderWindow : BaseWindow
    {
        /// <summary>
        /// Backing field of Instance. It is never cleared, because closing the window only hides
        /// it.
        /// </summary>
        private static ImportOrderWindow _instance;

        public ImportViewModel ViewModel { get; }

        /// <summary>
        /// The pages are created once with the window and reused on every visit, so each page keeps
        /// its own state between steps.
        /// </summary>
        private readonly ImportMapsPage _importMapsPage = new ImportMapsPage();
        private readonly ImportIntroductionPage _importIntroductionPage = new ImportIntroductionPage();
        private readonly ImportMapTypePage _importMapTypePage = new ImportMapTypePage();
        private readonly ImportPickCsvSourcePage _importPickCsvSourcePage = new ImportPickCsvSourcePage();
        private readonly ImportPickOdbcSourcePage _importPickOdbcSourcePage = new ImportPickOdbcSourcePage();
        private readonly ImportFieldsMappingPage _importFieldsMappingPage = new ImportFieldsMappingPage();
        private readonly ImportOptionsPage _importOptionsPage = new ImportOptionsPage();
        private readonly ImportProcessPage _importProcessPage = new ImportProcessPage();
        private readonly KeyedImportProcessPage _keyedImportProcessPage = new KeyedImportProcessPage();
        /// <summary>
        /// Made on first use: it reads the main window's auto-import worker.
        /// </summary>
        private AutoImportPage _autoImportPage;

        public ImportOrderWindow()
        {
            InitializeComponent();
            DataContext = ViewModel = new ImportViewModel();
            // Escape on the keyed-import page goes back to the maps; the page lives in this window.
            InputBindings.Add(new KeyBinding(MainWindow.GoToKeyedImportPageBackCommand, Key.Escape, ModifierKeys.None) { CommandParameter = MainWindow.Instance });
        }

        /// <summary>
        /// Created on the first read; later reads get the same hidden or shown window.
        /// </summary>
        public static ImportOrderWindow Instance => _instance ?? (_instance = new ImportOrderWindow());

        public void Show(ImportMapWizardPages page = ImportMapWizardPages.MapsPage)
        {
            // A window that is already visible is only brought forward and the page argument is
            // ignored, so the wizard step the user is on is not lost.
            if (Visibility == Visibility.Visible)
            {
                Focus();
                return;
            }

            NavigateTo(page);
            base.Show();
        }

        public void NavigateToMainPage()
        {
            NavigateTo(ImportMapWizardPages.MapsPage);
        }

        public void NavigateToNextWizardPage()
        {
            NavigateTo(ViewModel.GetNextWizardPage());
        }

        public void NavigateToPreviousWizardPage()
        {
            NavigateTo(ViewModel.GetPreviousWizardPage());
        }

        public void NavigateTo(ImportMapWizardPages page)
        {
            // Kept so that a veto can restore it. CurrentPage is set before the page's Navigating
            // runs, so the view model already reports the target step while the page prepares.
            var previousPage = ViewModel.CurrentPage;
            ViewModel.CurrentPage = page;

            IMapWizardPage target = null;
            switch (page)
            {
                case ImportMapWizardPages.MapsPage: target = _importMapsPage; break;
                case ImportMapWizardPages.Introduction: target = _importIntroductionPage; break;
                case ImportMapWizardPages.PickSourceType: target = _importMapTypePage; break;
                case ImportMapWizardPages.PickSource:
                    // A null map or a CSV map goes to the CSV source page.
                    target = ViewModel.SelectedMap?.IsOdbc == true ? (IMapWizardPage) _importPickOdbcSourcePage : _importPickCsvSourcePage; break;
                // All six field-mapping steps use the same page instance; the step number passed
                // to Navigating is what differs.
                case ImportMapWizardPages.Orders:
                case ImportMapWizardPages.ShipToAddress:
                case ImportMapWizardPages.ShipFromAddress:
                case ImportMapWizardPages.BillingAddress:
                case ImportMapWizardPages.LineItems:
                case ImportMapWizardPages.CustomFields: target = _importFieldsMappingPage; break;
                case ImportMapWizardPages.Options: target = _importOptionsPage; break;
                case ImportMapWizardPages.ImportProcess: target = _importProcessPage; break;
                case ImportMapWizardPages.KeyedImportProcessPage: target = _keyedImportProcessPage; break;
                case ImportMapWizardPages.AutoImportPage: target = _autoImportPage ?? (_autoImportPage = new AutoImportPage(this)); break;
            }

            // A step with no case above leaves target null and throws, with the step's enum name
            // as the message.
            if (target == null)
            {
                throw new System.NotImplementedException(System.Enum.GetName(typeof(ImportMapWizardPages), page));
            }

            // A page can veto navigation; the frame, the title, the back button and CurrentPage
            // then stay as they were.
            if (!target.Navigating(ViewModel.SelectedMap, (byte)page))
            {
                ViewModel.CurrentPage = previousPage;
                return;
            }

            // The same page object is navigated to each time, so the frame shows the existing
            // instance with its state.
            MainFrame.NavigationService.Navigate(target);

            WindowTitle.Title = target.Title;
            // The back button shows only for pages that implement IMapWizardGoBackNavigation, such
            // as KeyedImportProcessPage.
            WindowTitle.ShowGoBackButton = target is IMapWizardGoBackNavigation;
            // Navigated runs after the frame has switched, so a page can focus its own controls,
            // as KeyedImportProcessPage does with its order box.
            target.Navigated();
        }

        private async void Window_Closing(object sender, CancelEventArgs e)
        {
            // The single instance survives: the window is hidden once a running import is dealt
            // with.
            e.Cancel = true;

            // CancelAsync returns false only when an import is running and the user declines. The
            // window then stays open only if the process page is the one shown; otherwise it is
            // hidden anyway.
            if (!await _importProcessPage.CancelAsync() && MainFrame.NavigationService.Content == _importProcessPage)
            {
                return;
            }

            Hide();
        }

        private void WindowTitle_OnGoBackButtonClicked(object sender, RoutedEventArgs e)
        {
            // Only pages with a back handler react; on any other page the click does nothing.
            if (!(MainFrame.NavigationService.Content is IMapWizardGoBackNavigation currentPage))
            {
                return;
            }

            // The page cleans up first (the keyed page cancels its import), then the view model
            // picks the previous step.
            currentPage.GoBackButtonClickedHandler();
            NavigateToPreviousWizardPage();
        }
    }
}
