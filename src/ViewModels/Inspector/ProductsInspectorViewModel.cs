using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector
{
    /// <summary>
    /// Display settings shared by every product view: the number of decimal places product
    /// weights are shown with.
    /// </summary>
    public class ProductsInspectorViewModel : PropertyNotifier
    {
        private int _decimalPlace = 2;

        public int DecimalPlace
        {
            get => _decimalPlace;
            set
            {
                if (_decimalPlace == value)
                    return;
                _decimalPlace = value;
                OnPropertyChanged(nameof(DecimalPlace));
            }
        }

        /// <summary>
        /// Tells the bindings that show product values to format them again.
        /// </summary>
        public void ConfigurationChanged()
        {
            OnPropertyChanged(nameof(DecimalPlace));
        }
    }
}
