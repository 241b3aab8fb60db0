/*
 * Exposes an address editor through bindable dependency properties: the address, its issues,
 * read-only mode and whether the residential option is hidden. The country list is filled when the
 * control loads. Address issues are cleared whenever the control becomes visible.
 */
using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils;

using com.nortetor.cordage.shipping;

using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings.Templates
{
    /// <summary>
    /// Interaction logic for AddressControl.xaml
    /// </summary>
    public partial class AddressControl : UserControl
    {
        /// <summary>
        /// Registered without a change callback, so a new Address reaches the UI only through the
        /// XAML bindings.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(ISettingsAddress), typeof(AddressControl), new PropertyMetadata(default(ISettingsAddress))
            );

        public ISettingsAddress Address
        {
            get => (ISettingsAddress)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            nameof(IsReadOnly), typeof(bool), typeof(AddressControl), new PropertyMetadata(default(bool))
            );

        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// Null by default; the visibility handler calls it with a null-conditional access, so the
        /// control works even when no issues object is bound.
        /// </summary>
        public static readonly DependencyProperty AddressIssuesProperty = DependencyProperty.Register(
            nameof(AddressIssues), typeof(ISettingsAddressIssues), typeof(AddressControl), new PropertyMetadata(default(ISettingsAddressIssues))
            );

        public ISettingsAddressIssues AddressIssues
        {
            get => (ISettingsAddressIssues)GetValue(AddressIssuesProperty);
            set => SetValue(AddressIssuesProperty, value);
        }

        public static readonly DependencyProperty HideResidentialOptionProperty = DependencyProperty.Register(
            nameof(HideResidentialOption), typeof(bool), typeof(AddressControl), new PropertyMetadata(default(bool))
            );

        public bool HideResidentialOption
        {
            get => (bool)GetValue(HideResidentialOptionProperty);
            set => SetValue(HideResidentialOptionProperty, value);
        }

        public AddressControl()
        {
            InitializeComponent();

            Loaded += AddressControl_Loaded;
        }

        private void AddressControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the control is re-added to the
            // visual tree, so the list is reassigned each time with important countries first.
            CbCountries.ItemsSource = ISOCountry.getKnownCountries(ISOCountry.CountryOrder.IMPORTANT_FIRST);
        }

        private void AddressControl_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue == e.NewValue)
            {
                return;
            }

            // Issues are cleared only when the control becomes visible; hiding it leaves them as
            // they are.
            if ((bool) e.NewValue)
            {
                AddressIssues?.CleanIssues();
            }
        }
    }
}
