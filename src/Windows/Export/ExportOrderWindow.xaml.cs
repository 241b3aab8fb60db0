/*
 * Hosts the export map wizard as one lazily created window that keeps a single instance of each
 * page and switches its frame between them by ExportMapWizardPages value. ExportViewModel holds
 * CurrentPage and SelectedMap. Pages receive the selected map through Navigating, and next and
 * previous pages are worked out from CurrentPage. Closing is intercepted: the window only hides,
 * and it does so only after the export process page agrees to cancel any running export.
 */
using System.ComponentModel;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Commands;
using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export {
    public partial class ExportOrderWindow : BaseWindow {
        /// <summary>
        /// Backing field for Instance. Closing only hides the window, so once created the same
        /// window is kept and reused.
        /// </summary>
        private static ExportOrderWindow _instance = null;

        public ExportViewModel ViewModel { get; }
        /// <summary>
        /// Every page is created once along with the window and reused on each navigation, so each
        /// visit returns to the same page object.
        /// </summary>
        private readonly ExportMapsPage _exportMapsPage = new ExportMapsPage();
        private readonly ExportIntroductionPage _exportIntroductionPage = new ExportIntroductionPage();
        private readonly ExportDestinationTypePage _exportDestinationTypePage = new ExportDestinationTypePage();
        private readonly ExportOdbcDestinationPage _exportOdbcDestinationPage = new ExportOdbcDestinationPage();
        private readonly ExportCsvDestinationPage _exportCsvDestinationPage = new ExportCsvDestinationPage();
        private readonly ExportFieldsMappingPage _exportMapFieldsMappingPage = new ExportFieldsMappingPage();
        private readonly ExportFieldsSequencePage _exportFieldsSequencePage = new ExportFieldsSequencePage();
        private readonly ExportOptionsPage _exportMapOptionsPage = new ExportOptionsPage();
        private readonly ExportProcessPage _exportProcessPage = new ExportProcessPage();

        public ExportOrderWindow() {
            InitializeComponent();
            DataContext = ViewModel = new ExportViewModel();
        }

        public void Show(ExportMapWizardPages page = ExportMapWizardPages.MapsPage) {
            // An already visible window is only focused and the requested page is ignored, so a
            // wizard in progress is not moved.
            if (Visibility == Visibility.Visible) {
                Focus();
                return;
            }

            NavigateTo(page);
            base.Show();
        }

        public static ExportOrderWindow Instance {
            get {
                // Created on first access.
                return _instance ?? (_instance = new ExportOrderWindow());
            }
        }

        public void NavigateToMainPage() {
            NavigateTo(ExportMapWizardPages.MapsPage);
        }

        public void NavigateToNextWizardPage() {
            NavigateTo(ViewModel.GetNextWizardPage());
        }

        public void NavigateToPreviousWizardPage() {
            NavigateTo(ViewModel.GetPreviousWizardPage());
        }

        public void NavigateTo(ExportMapWizardPages page) {
            // CurrentPage changes before the target page is asked and is restored if the page
            // refuses navigation; the next and previous pages are worked out from it.
            var previousPage = ViewModel.CurrentPage;
            ViewModel.CurrentPage = page;

            IMapWizardPage target = null;
            switch (page) {
                case ExportMapWizardPages.MapsPage: target = _exportMapsPage; break;
                case ExportMapWizardPages.Introduction: target = _exportIntroductionPage; break;
                case ExportMapWizardPages.PickDestinationType: target = _exportDestinationTypePage; break;
                case ExportMapWizardPages.PickDestination:
                    // The ODBC destination page is used only when SelectedMap.IsOdbc is true. A
                    // null map or a non-ODBC map gets the CSV page.
                    target = ViewModel.SelectedMap?.IsOdbc == true ? (IMapWizardPage) _exportOdbcDestinationPage : _exportCsvDestinationPage; break;
                case ExportMapWizardPages.Orders:
                case ExportMapWizardPages.ShipAddress:
                case ExportMapWizardPages.BillingAddress:
                case ExportMapWizardPages.LineItems:
                // These five steps share one fields-mapping page. The page value is passed to it
                // as a byte in Navigating.
                case ExportMapWizardPages.CustomFields: target = _exportMapFieldsMappingPage; break;
                case ExportMapWizardPages.Sequence: target = _exportFieldsSequencePage; break;
                case ExportMapWizardPages.Options: target = _exportMapOptionsPage; break;
                case ExportMapWizardPages.ExportProcess: target = _exportProcessPage; break;
            }

            if (target == null) {
                // Any enum value without a case above ends up here and throws, naming the enum
                // member.
                throw new System.NotImplementedException(System.Enum.GetName(typeof(ExportMapWizardPages), page));
            }

            // The page can veto the move. For example, ExportProcessPage refuses when the save
            // dialog is cancelled. CurrentPage is then set back so that next and previous are
            // still computed from the page actually shown.
            if (!target.Navigating(ViewModel.SelectedMap, (byte)page)) {
                ViewModel.CurrentPage = previousPage;
                return;
            }

            MainFrame.NavigationService.Navigate(target);

            // Update window title
            WindowTitle.Title = target.Title;
            // The title bar's back button is shown only for pages that implement
            // IMapWizardGoBackNavigation.
            WindowTitle.ShowGoBackButton = target is IMapWizardGoBackNavigation;
            // Navigated runs after the frame has navigated and the title has been updated.
            target.Navigated();
        }

        /// <summary>
        /// Static command that receives the window to close as its parameter.
        /// </summary>
        public static RelayCommand<ExportOrderWindow> CloseCommand { get; private set; }
            = new RelayCommand<ExportOrderWindow>(async o => await o.CloseWindowsAsync());

        private async void Window_Closing(object sender, CancelEventArgs e) {
            // The close is always cancelled, and the window is hidden by CloseWindowsAsync
            // instead. Cancel has to be set before the await, because the Closing event has
            // finished by the time the await resumes.
            e.Cancel = true;

            await CloseWindowsAsync();
        }

        private async Task CloseWindowsAsync() {
            // CancelAsync runs even when another page is showing. When no export is in progress it
            // cancels without asking and returns true. The window stays open only if the process
            // page is showing and the user declined to cancel.
            var isCancelled = await _exportProcessPage.CancelAsync();

            if (MainFrame.NavigationService.Content == _exportProcessPage && !isCancelled) {
                return;
            }

            Hide();
        }

        private void WindowTitle_OnGoBackButtonClicked(object sender, RoutedEventArgs e) {
            // Only pages that support going back are handled. Their handler runs before the move
            // to the previous page.
            if (!(MainFrame.NavigationService.Content is IMapWizardGoBackNavigation currentPage)) {
                return;
            }

            currentPage.GoBackButtonClickedHandler();
            NavigateToPreviousWizardPage();
        }
    }
}
