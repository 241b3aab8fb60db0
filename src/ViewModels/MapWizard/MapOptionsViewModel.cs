/*
 * Base for the wizard's map-options page, where the map is named. Name reads and writes through
 * the current map, while the rename itself and saving are supplied by derived classes. Setting Map
 * also raises notifications for Name and IsContinueEnabled, because both are computed from the
 * map.
 */
using System;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.ViewModels.MapWizard
{
    public abstract class MapOptionsViewModel : PropertyNotifier, IMapOptionsViewModel
    {
        private IMap map;
        private bool isCopyEnabled;

        /// <summary>Indicates if provided map name is a name of any built-in map.</summary>
        public abstract bool IsMapNameOfBuiltIn { get; }

        public IMap Map {
            get => map;
            set
            {
                if (Equals(map, value))
                    return;
                map = value;
                OnPropertyChanged(nameof(IsContinueEnabled));
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With no map, or with a name that is blank or only whitespace, Continue stays disabled.
        /// </summary>
        public bool IsContinueEnabled => !string.IsNullOrWhiteSpace(Map?.Name);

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

        public string Name {
            get => Map?.Name;
            set
            {
                // Uses ordinal comparison, so a change in letter case counts as a new name.
                if (string.Equals(Name, value, StringComparison.Ordinal))
                    return;
                // With no map the new name is dropped silently and no notification is raised.
                if (Map == null)
                    return;
                ChangeMapName(value);
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsContinueEnabled));
            }
        }

        /// <summary>Saves map to disk. Implemented in derived classes.</summary>
        public abstract bool SaveMap();

        /// <summary>Changes map name. Implemented in derived classes.</summary>
        protected abstract void ChangeMapName(string name);
    }
}
