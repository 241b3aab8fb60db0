/*
 * Base for the wizard's Source page. It holds the map, a copy flag and a status line, and turns a
 * Java list of table columns into the map's headers. Derived sources call SourceSelected with the
 * headers they read, and ResetSource when their input changes. Both methods update the status text
 * and raise a notification for IsContinueEnabled, whose rule is left to derived classes.
 */
using System.Linq;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;
using com.nortetor.cordage.tablestorage;
using java.util;
using ReadyShipper.Utils;


namespace ReadyShipper.ViewModels.MapWizard
{
    /// <summary>Implements abstract data for the Source page of the wizard.</summary>
    public abstract class MapSourceViewModel : PropertyNotifier, INavigationViewModel
    {
        #region Fields

        private IMap map;
        private bool isCopyEnabled;
        private string sourceStatus = "Not ready.";
        #endregion

        #region Properties

        public abstract bool IsContinueEnabled { get; }

        public virtual IMap Map { 
            get => map; 
            set
            {
                if (Equals(map, value))
                    return;
                map = value;
                OnPropertyChanged();
            }
        }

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

        /// <summary>Indicates status text for the Source page.</summary>
        public string SourceStatus {
            get => sourceStatus;
            set
            {
                if (string.Equals(sourceStatus, value, System.StringComparison.Ordinal))
                    return;
                sourceStatus = value;
                OnPropertyChanged();
            }
        }

        #endregion

        public virtual void ResetSource()
        {
            // Clears the headers in place on the existing map. With no map, only the status reset
            // and the notification run.
            Map?.Headers.Clear();
            SourceStatus = "Not ready.";
            OnPropertyChanged(nameof(IsContinueEnabled));
        }

        public virtual void SourceSelected(List headers)
        {
            // The status is set to not ready first, so a null map or a null header list leaves it
            // in that state.
            SourceStatus = "Not ready. Found 0 columns.";
            if (Map == null || headers == null)
                return;
            // Columns with blank names are dropped. For example, three columns with one unnamed
            // give two headers.
            var allColumns = 
                headers.ToNativeList<TableColumn>()
                    .Where(c => !string.IsNullOrWhiteSpace(c.name)).ToArray();
            // Called even when every column was dropped, in which case it receives an empty array.
            Map.InitHeaders(allColumns);
            var columnsCount = allColumns.Length;
            // For example, 1 column gives "Ready. Found 1 column." and 2 give "Ready. Found 2
            // columns."; 0 keeps the not-ready text.
            if (columnsCount > 0)
                SourceStatus = $"Ready. Found {columnsCount} column{(columnsCount == 1 ? "" : "s")}.";
            OnPropertyChanged(nameof(IsContinueEnabled));
        }
    }
}
