/*
 * Base for the wizard's field-mapping pages. It holds the map being edited and a copy flag, and
 * each raises change notification only when its value actually changes. Page activation and saving
 * are left to derived classes, and Continue is always allowed from these pages.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.ViewModels.MapWizard
{
    /// <summary>
    /// Implements abstract data for the fields mapping pages for shipments, skus and rates.
    /// </summary>
    public abstract class FieldsMappingViewModel : PropertyNotifier, IFieldsMappingViewModel
    {
        protected FieldsMappingViewModel()
        {
        }

        #region Fields

        private IMap map;
        private bool isCopyEnabled;

        #endregion

        #region Methods

        /// <summary>
        /// The page number arrives as a byte, so its values range from 0 to 255.
        /// </summary>
        public abstract void Activate(byte page);

        public abstract void SaveMapping();

        #endregion

        #region Properties

        public IMap Map
        {
            get => map;
            set
            {
                if (Equals(map, value))
                    return;
                map = value;
                OnPropertyChanged();
            }
        }

        public bool IsContinueEnabled => true;

        public bool IsCopyEnabled {
            get => isCopyEnabled;
            set
            {
                if (isCopyEnabled == value)
                    return;
                isCopyEnabled = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
