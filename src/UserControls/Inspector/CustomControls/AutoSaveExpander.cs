/*
 * Remembers whether each expander section is open by keeping a string key per section in the
 * application settings collection OpenSections. The abstract base asks the subclass for that key,
 * restores IsExpanded from the collection when the template is applied, and adds or removes the
 * key as the user expands or collapses the section. DescriptionOrderItemExpander builds its key
 * from Name and ItemIndex. It also finds a quantity TextBlock in its template and turns mouse
 * clicks on it into Quantity changes.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Properties;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.UserControls.Inspector.CustomControls
{
    using Settings = ReadyShipper.Properties.Settings;

    public abstract class AutoSaveExpander : Expander
    {
        /// <summary>
        /// Returns the settings key for this section; a null or whitespace key turns off saving and
        /// restoring of the open state.
        /// </summary>
        protected abstract string GetStoreKey();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var key = GetStoreKey();

            // A blank key is only logged while a debugger is attached, and then IsExpanded is left
            // as it is; without a debugger execution falls through and the section starts
            // collapsed.
            if (string.IsNullOrWhiteSpace(key) && Debugger.IsAttached)
            {
                MainWindow.AddErrorLog(
                    $"WPF Expander Error detected: Name or Header is required to save IsExpander states between sessions. {DataContext?.GetType().Name}");
                return;
            }

            // Setting IsExpanded here raises OnExpanded or OnCollapsed when the value changes, so
            // restoring true re-adds a key that is already stored; the Contains check in
            // OnExpanded keeps that from making a duplicate.
            IsExpanded = !string.IsNullOrWhiteSpace(key) &&
                         Settings.Default.OpenSections?.Contains(key) == true;
        }

        protected override void OnExpanded()
        {
            base.OnExpanded();
            // OpenSections can be null before any section has been saved, so it is created on
            // first use, both here and in OnCollapsed.
            if (Settings.Default.OpenSections == null)
                Settings.Default.OpenSections = new System.Collections.Specialized.StringCollection();
            var key = GetStoreKey();
            if (!string.IsNullOrWhiteSpace(key) &&
                !Settings.Default.OpenSections.Contains(key))
                Settings.Default.OpenSections.Add(key);
        }

        protected override void OnCollapsed()
        {
            base.OnCollapsed();

            if (Settings.Default.OpenSections == null)
                Settings.Default.OpenSections = new System.Collections.Specialized.StringCollection();
            var key = GetStoreKey();
            // Removing only when the key is present makes repeated collapses harmless, and a blank
            // key never touches the collection.
            if (!string.IsNullOrWhiteSpace(key) && Settings.Default.OpenSections.Contains(key))
                Settings.Default.OpenSections.Remove(key);
        }
    }

    /// <summary>
    /// The template is expected to supply a TextBlock named PART_QuantityIncrement, which acts as
    /// the click target for changing Quantity.
    /// </summary>
    [TemplatePart(Name = PartQuantityIncrementName, Type = typeof(TextBlock))]
    public class DescriptionOrderItemExpander : AutoSaveExpander
    {
        private const string PartQuantityIncrementName = "PART_QuantityIncrement";

        public static readonly DependencyProperty IsHighLevelProperty = DependencyProperty.Register(
            "IsHighLevel", typeof(bool),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata(false));

        public bool IsHighLevel
        {
            get { return (bool) GetValue(IsHighLevelProperty); }
            set { SetValue(IsHighLevelProperty, value); }
        }

        public static readonly DependencyProperty ShowBottomSeparatorProperty = DependencyProperty.Register(
            "ShowBottomSeparator", typeof(bool),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata(false));

        public bool ShowBottomSeparator
        {
            get { return (bool) GetValue(ShowBottomSeparatorProperty); }
            set { SetValue(ShowBottomSeparatorProperty, value); }
        }

        private TextBlock _quantityIncrementControl;

        public TextBlock QuantityIncrementControl
        {
            get
            {
                // The part is looked up in the applied template on first access and then cached; a
                // missing part gives null and is looked up again on the next access.
                return _quantityIncrementControl ??
                       (_quantityIncrementControl = (TextBlock) Template.FindName(PartQuantityIncrementName, this));
            }
        }

        System.Windows.Controls.Primitives.ToggleButton _toggleButton;


        public static readonly DependencyProperty PartNumberProperty = DependencyProperty.Register(
            "PartNumber", typeof(string),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata("N/A"));

        public string PartNumber
        {
            get { return (string) GetValue(PartNumberProperty); }
            set { SetValue(PartNumberProperty, value); }
        }

        public static readonly DependencyProperty WeightAndDescriptionProperty = DependencyProperty.Register(
            "WeightAndDescription", typeof(string),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata(null));

        public string WeightAndDescription
        {
            get { return (string) GetValue(WeightAndDescriptionProperty); }
            set { SetValue(WeightAndDescriptionProperty, value); }
        }

        public static readonly DependencyProperty QuantityProperty = DependencyProperty.Register(
            "Quantity", typeof(Cordage.NativeDBTypes.NativeDBInt),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata(new Cordage.NativeDBTypes.NativeDBInt(1)));

        public Cordage.NativeDBTypes.NativeDBInt Quantity
        {
            get { return (Cordage.NativeDBTypes.NativeDBInt) GetValue(QuantityProperty); }
            set { SetValue(QuantityProperty, value); }
        }

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
            "IsEditable", typeof(bool),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata(false));

        public bool IsEditable
        {
            get { return (bool) GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public static readonly DependencyProperty ItemIndexProperty = DependencyProperty.Register(
            "ItemIndex", typeof(int?),
            typeof(DescriptionOrderItemExpander), new PropertyMetadata(null));

        public int? ItemIndex
        {
            get { return (int?) GetValue(ItemIndexProperty); }
            set { SetValue(ItemIndexProperty, value); }
        }

        /// <summary>
        /// The key is Name with ".ItemIndex" appended, so Name "Items" and ItemIndex 2 give
        /// "Items.2", and Name "Items" with no index gives "Items". With no Name and ItemIndex 3,
        /// null plus ".3" gives ".3". With neither, the result is null, and the base class treats
        /// that as no key.
        /// </summary>
        protected override string GetStoreKey()
        {
            string key = null;
            if (!string.IsNullOrWhiteSpace(Name))
                key = Name;

            if (ItemIndex.HasValue)
                key += $".{ItemIndex.Value}";
            return key;
        }

        static DescriptionOrderItemExpander()
        {
            // Points the default style lookup at this type, so the theme style written for
            // DescriptionOrderItemExpander supplies its template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionOrderItemExpander),
                new FrameworkPropertyMetadata(typeof(DescriptionOrderItemExpander)));
        }

        public override void OnApplyTemplate()
        {
            // The base call restores the saved expanded state before the header parts are wired
            // up.
            base.OnApplyTemplate();

            _toggleButton = Template.FindName("HeaderSite", this) as System.Windows.Controls.Primitives.ToggleButton;
            if (_toggleButton == null)
                return;
            // Detaching before attaching keeps exactly one Loaded handler when the template is
            // applied more than once.
            _toggleButton.Loaded -= _toggleButton_Loaded;
            _toggleButton.Loaded += _toggleButton_Loaded;
        }

        private void _toggleButton_Loaded(object sender, RoutedEventArgs e)
        {
            // The quantity part is hooked only after the header toggle button has loaded.
            ApplyBubblingForMouse();
        }

        private void ApplyBubblingForMouse()
        {
            if (QuantityIncrementControl == null)
                return;
            // Loaded can fire several times, so the MouseDown handler is removed before it is
            // added to avoid counting one click twice.
            QuantityIncrementControl.MouseDown -= QuantityIncrementControl_MouseDown;
            QuantityIncrementControl.MouseDown += QuantityIncrementControl_MouseDown;
        }

        private void QuantityIncrementControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // An unset Quantity is first treated as 1, so a left click on an unset quantity yields
            // 2.
            if (!Quantity.IsSet)
                Quantity = 1;
            // With the right button pressed the quantity goes down by one, but never below 1: 3
            // becomes 2, and 1 stays 1. A press without the right button held goes up by one, so 3
            // becomes 4.
            if (e.RightButton == System.Windows.Input.MouseButtonState.Pressed && Quantity == 1)
                return;
            Quantity += e.RightButton == System.Windows.Input.MouseButtonState.Pressed ? -1 : 1;
        }
    }
}
