/*
 * Base for the wizard's map-type page. It only holds the map and the copy flag, and each raises
 * change notification when its value actually changes.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.ViewModels.MapWizard
{
    public abstract class MapTypeViewModel : PropertyNotifier, IMapTypeViewModel
    {
        private IMap map;
        private bool isCopyEnabled;

        public IMap Map {
            get => map;
            set
            {
                if (Equals(map, value))
                    return;
                map = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This page has no validation, so Continue is always available.
        /// </summary>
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
    }
}
