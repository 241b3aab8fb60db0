/*
 * Backs a paged tracking display. It holds one PackageTrackingViewModel per package, shows the one
 * at CurrentPage, and keeps a carrier logo and a notice. Initialize writes logo and notice
 * straight to their fields, assigns the collection (an empty one when null), then raises a change
 * for all properties. Changing CurrentPage raises changes for every value derived from it: the
 * current package, the previous/next flags, the "Package n of m" label, and whether the page shows
 * a single paragraph or rows. In a visual designer the constructor fills in sample data instead.
 */
using ReadyShipper.Constants;
using ReadyShipper.Model;
using ReadyShipper.Utils.Extensions;
using ReadyShipper.Utils.PropertyNotifiers;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Windows.Media.Imaging;

namespace ReadyShipper.ViewModels.Tracking {
    public class TrackingInformationViewModel : PropertyNotifier {
        private ObservableCollection<PackageTrackingViewModel> _packageTrackings = new ObservableCollection<PackageTrackingViewModel>();

        public ObservableCollection<PackageTrackingViewModel> PackageTrackings {
            get => _packageTrackings;

            set {
                if (Equals(_packageTrackings, value)) return;
                _packageTrackings = value;
                // Every property notified here reads the collection, so they are all refreshed
                // together with it.
                OnPropertyChanged(nameof(PackageTrackingPage));
                OnPropertyChanged(nameof(HasSingleParagrapInformation));
                OnPropertyChanged(nameof(HasTrackingInformationRows));

                OnPropertyChanged(nameof(PackagesCount));
                OnPropertyChanged(nameof(HasNextPackage));
                OnPropertyChanged(nameof(PackagesPagesLabel));
                OnPropertyChanged(nameof(PackageTrackings));
            }
        }

        public PackageTrackingViewModel PackageTrackingPage {
            // CurrentPage must be a valid index. An empty collection makes this getter throw
            // ArgumentOutOfRangeException, and so does any getter that reads it, such as
            // HasSingleParagrapInformation.
            get => PackageTrackings[CurrentPage];

            set {
                if (Equals(PackageTrackingPage, value)) return;
                OnPropertyChanged(nameof(HasSingleParagrapInformation));
                OnPropertyChanged(nameof(HasTrackingInformationRows));
                OnPropertyChanged(nameof(PackageTrackingPage));
            }
        }

        public int PackagesCount {
            get => PackageTrackings.Count;

            set {
                if (PackagesCount == value) return;
                OnPropertyChanged(nameof(HasNextPackage));
                OnPropertyChanged(nameof(PackagesPagesLabel));
                OnPropertyChanged(nameof(PackagesCount));
            }
        }

        public bool HasPreviousPackage => CurrentPage > 0;

        /// <summary>
        /// Example: with 3 packages, page 1 gives 2 &lt; 3, so a next package exists; on page 2 it
        /// gives 3 &lt; 3, which is false.
        /// </summary>
        public bool HasNextPackage => CurrentPage + 1 < PackagesCount;

        /// <summary>
        /// Shows the zero-based page as one-based: CurrentPage 0 with 3 packages reads "Package 1
        /// of 3".
        /// </summary>
        public string PackagesPagesLabel => string.Format("Package {0} of {1}", CurrentPage + 1, PackagesCount);
        
        private BitmapImage _logoImg;
        public BitmapImage LogoImg {
            get => _logoImg;

            set {
                if (Equals(_logoImg, value)) return;
                OnPropertyChanged(nameof(LogoImg));
            }
        }

        private string _notice;
        public string Notice {
            // The prefix is always added, so a null notice still reads "NOTICE: ".
            get => "NOTICE: " + _notice;

            set {
                if (string.Equals(_notice, value)) return;
                OnPropertyChanged(nameof(Notice));
            }
        }

        private int _currentPage;
        public int CurrentPage {
            get => _currentPage;

            set {
                // Nothing checks the range: callers must keep the value from 0 to PackagesCount -
                // 1, because PackageTrackingPage indexes the collection with it.
                if (_currentPage == value) return;
                _currentPage = value;
                OnPropertyChanged(nameof(HasSingleParagrapInformation));
                OnPropertyChanged(nameof(HasTrackingInformationRows));
                OnPropertyChanged(nameof(HasPreviousPackage));
                OnPropertyChanged(nameof(HasNextPackage));
                OnPropertyChanged(nameof(PackagesPagesLabel));
                OnPropertyChanged(nameof(CurrentPage));
                OnPropertyChanged(nameof(PackageTrackingPage));
            }
        }

        public bool HasSingleParagrapInformation {
            // True when the current package supplies single-paragraph text.
            // HasTrackingInformationRows is its negation, so the view shows exactly one of the two
            // layouts.
            get => !string.IsNullOrEmpty(PackageTrackingPage.SingleParagraphInformation);
            set {
                if (HasSingleParagrapInformation == value) return;
                OnPropertyChanged(nameof(HasTrackingInformationRows));
                OnPropertyChanged(nameof(HasSingleParagrapInformation));
            }
        }

        public bool HasTrackingInformationRows {
            get => !HasSingleParagrapInformation;
            set {
                if (HasTrackingInformationRows == value) return;
                OnPropertyChanged(nameof(HasTrackingInformationRows));
            }
        }



        public TrackingInformationViewModel()
        {

            // In a visual designer the model gets sample data; at run time it stays empty until
            // Initialize is called.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                FillViewModelWithTestData();
                return;
            }
            return;
        }

        /// <summary>
        /// Initialize view (binding) model with data
        /// </summary>
        public void Initialize(BitmapImage logoImg, string notice, ObservableCollection<PackageTrackingViewModel> packageTrackings) {
            // Logo and notice go into the fields without notifications; the
            // OnPropertyChanged(null) at the end passes a null property name, which WPF bindings
            // treat as every property changed.
            _logoImg = logoImg;
            _notice = notice;
            // A null collection becomes an empty one, so PackagesCount reads 0. CurrentPage is
            // left as it was.
            PackageTrackings = packageTrackings ?? new ObservableCollection<PackageTrackingViewModel>();
            OnPropertyChanged(null);
        }


        /// <summary>
        /// Builds one sample order with a billing name, a shipping address, one box and one
        /// tracking event, wraps it as the only package and shows page 0.
        /// </summary>
        private void FillViewModelWithTestData()
        {
            var order = new com.nortetor.cordage.orders.Order();

            order.setOrderNumberString(com.nortetor.cordage.util.dbtypes.DBString.of("214029"));

            order.getBillingAddress().setName(com.nortetor.cordage.util.dbtypes.DBString.of("Jane Sample"));

            var shippingAddress = order.getShippingAddress();
            shippingAddress.setName(com.nortetor.cordage.util.dbtypes.DBString.of("Jane Sample"));
            shippingAddress.setAddress1(com.nortetor.cordage.util.dbtypes.DBString.of("100 EXAMPLE ST"));
            shippingAddress.setCity(com.nortetor.cordage.util.dbtypes.DBString.of("SAMPLETOWN"));
            shippingAddress.setState(com.nortetor.cordage.util.dbtypes.DBString.of("AZ"));
            shippingAddress.setZip(com.nortetor.cordage.util.dbtypes.DBString.of("85000-0000"));

            var box = order.addBox();

            var trackingEvent = new com.nortetor.cordage.tracking.TrackingEvent();
            trackingEvent.setStatus("Ready For Receive");
            trackingEvent.setDate(new java.util.Date());

            var packageTrackingInfo = new com.nortetor.cordage.tracking.PackageTrackingInfo(box);
            packageTrackingInfo.setTrackingNumber(com.nortetor.cordage.util.dbtypes.DBString.of("930000000000000000000"));
            packageTrackingInfo.addTrackingEventTemplate(trackingEvent);

            var packageTrackingViewModel = new PackageTrackingViewModel(new PackageTracking(packageTrackingInfo));

            _logoImg = CarrierLogo.GetLogoImageByCarrierName("Amazon");
            _notice = @"Amazon authorizes you to use Amazon tracking systems solely to track shipments tendered by or for you to Amazon for delivery and for no other purpose. Any other use of Amazon tracking systems and information is strictly prohibited.";
            // The assignment goes through the property setter so the dependent notifications fire;
            // CurrentPage is already 0, so the next line changes nothing.
            PackageTrackings = new ObservableCollection<PackageTrackingViewModel>() { packageTrackingViewModel };
            CurrentPage = 0;
        }
    }
}
