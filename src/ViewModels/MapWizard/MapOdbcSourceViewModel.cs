/*
 * Drives the ODBC source step of the map wizard: choose a DSN, connect with the map's credentials,
 * pick a table and load its column headers into the map. Connect builds a read-only source through
 * a process-wide factory installed by the constructor. It fills the table list, then loads columns
 * if a table is already set. Commands run through a wrapper that shows a wait cursor and reports
 * exceptions instead of throwing them. Changing the DSN or the map's table resets state, and
 * Continue needs more than one loaded header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ReadyShipper.Model.MapWizard;
using com.nortetor.cordage.odbc;
using ReadyShipper.Commands;
using ReadyShipper.Odbc;
using ReadyShipper.Windows.MapWizard;
using java.util;
using ReadyShipper.Utils;


namespace ReadyShipper.ViewModels.MapWizard
{
    /// <summary>Implements abstract data for the Odbc source of all map wizard pages.</summary>
    public class MapOdbcSourceViewModel : MapSourceViewModel, IOdbcViewModel
    {
        #region Fields

        /// <summary>
        /// The provider is queried on every read of OdbcDsnList, so that list reflects the DSNs
        /// available at the moment it is read.
        /// </summary>
        private readonly WinOdbcProvider _odbcProvider = new WinOdbcProvider();
        private ReadOnlyOdbcSource odbcSource;
        private IMap _orderMap;
        private List<string> odbcTableList;

        #endregion

        #region Properties

        protected ReadOnlyOdbcSource OdbcSource
        {
            get => odbcSource;
            private set
            {
                if (Equals(odbcSource, value))
                    return;
                odbcSource = value;
                OnPropertyChanged();
            }
        }

        public override IMap Map
        {
            get => _orderMap;
            set
            {
                if (Equals(_orderMap, value))
                    return;
                // The old map is unhooked before it is replaced, so table changes on a map that is
                // no longer shown cannot reset this page. The new map is hooked after the
                // notification is raised.
                if (_orderMap != null)
                    _orderMap.PropertyChanged -= OrderMapPropertyChangedEventHandler;
                _orderMap = value;
                OnPropertyChanged();
                if (value != null) 
                    value.PropertyChanged += OrderMapPropertyChangedEventHandler;
            }
        }

        /// <summary>
        /// A null map gives a null count, which compares false. One header is also not enough; two
        /// or more enable Continue.
        /// </summary>
        public override bool IsContinueEnabled => Map?.Headers.Count > 1;

        public RelayCommand<object> ConnectCommand { get; }
        public RelayCommand<object> LoadColumnsCommand { get; }

        public List<string> OdbcDsnList => _odbcProvider.GetOdbcSources();

        public List<string> OdbcTableList
        {
            get => odbcTableList;
            private set
            {
                if (Equals(odbcTableList, value))
                    return;
                odbcTableList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Resets the source when another DSN is selected.</summary> 
        public int SelectedDsnIndex { set { ResetSource(); } }

        #endregion

        public MapOdbcSourceViewModel()
        {
            ConnectCommand = new RelayCommand<object>(v => PerformRelayCommand(Connect));
            LoadColumnsCommand = new RelayCommand<object>(v => PerformRelayCommand(LoadColumns));

            // Installs the factory on a shared singleton each time an instance is built.
            // GenerateOdbcSource reads the factory back from that singleton.
            OdbcSourceFactoryProvider.getInstance().setFactory(new WinOdbcSourceFactory());
            PropertyChanged += MapOdbcSourceViewModel_PropertyChanged;
        }

        private void MapOdbcSourceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // nameof here yields only "OdbcTable", so this fires when this view model itself
            // raises a change under that name. The base SourceSelected(null) only sets the
            // not-ready status text and leaves the headers as they are.
            if (e.PropertyName == nameof(Map.OdbcTable))
                SourceSelected(null);
        }

        private void PerformRelayCommand(Action action)
        {
            // The wait cursor is shown while the action runs. Any exception becomes an error
            // message through UIDiagnostic, and the finally block restores the cursor, so a failed
            // connect does not leave the wait cursor on.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>Resets the found columns when the table of the map changes.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OrderMapPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Works like the handler for this view model's own events: a new table on the map
            // drops the status back to not ready, through the base SourceSelected, until columns
            // are loaded again.
            if (e.PropertyName == nameof(Map.OdbcTable))
                SourceSelected(null);
        }

        /// <summary>Determines whether a source table name has been set on the map.</summary> 
        public virtual bool IsTableSelected => !string.IsNullOrWhiteSpace(Map?.OdbcTable);


        /// <summary>This action method for ConnectCommand. 
        /// Connect to the DSN (table) and generates IReadOnlyOdbcSource.
        /// Generates IReadOnlyOdbcSource for connect command button </summary>
        public void Connect()
        {
            if (Map == null)
                return;
            
            // Credentials are read from the map at connect time, so edits made after connecting
            // take effect only on the next Connect.
            var odbcSourceAuth = new OdbcSourceAuth(Map.OdbcDsn, Map.OdbcLogin, Map.OdbcPassword);
            OdbcSource = GenerateOdbcSource(odbcSourceAuth);
            
            // Loads headers straight away when the map already names a table.
            SourceSelected();
        }

        /// <summary>Creates the IReadOnlyOdbcSource for the given credentials and fills the table list.</summary>
        protected virtual ReadOnlyOdbcSource GenerateOdbcSource(OdbcSourceAuth odbcSourceAuth)
        {
            var factory = OdbcSourceFactoryProvider.getInstance().getFactory();
            var odbcSource = factory.createOdbcSource(odbcSourceAuth);
            // The table list is filled as a side effect of this call. A null source from the
            // factory leaves the list null.
            OdbcTableList = odbcSource?.getMeta().getTables().ToNativeList<string>();
            return odbcSource;
        }

        /// <summary>This action method for LoadColumnsCommand.
        /// Generates source table columns</summary>
        public void LoadColumns()
        {
            // LoadColumnsCommand also wraps this call in PerformRelayCommand, so errors raised
            // here are caught first by this inner handler.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                SourceSelected();
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>Loads the column headers of the selected table from the connected source.</summary> 
        protected virtual void SourceSelected() 
        {
            // Without a connected source and a non-blank table name nothing happens, and the
            // status text stays as it was.
            if (OdbcSource == null || string.IsNullOrWhiteSpace(Map?.OdbcTable))
                return;
            // The raw header list from the source metadata goes to the base overload, which drops
            // unnamed columns and updates the status.
            SourceSelected(OdbcSource.getMeta().getTableHeaders(Map.OdbcTable));
        }

        /// <summary>Closes and clears the current source (overrides method in MapSourceViewModel).</summary> 
        public override void ResetSource()
        {
            ((com.nortetor.cordage.tablestorage.TableSource) OdbcSource)?.close();
            // The source is closed on the line above before its reference is dropped here. A null
            // source skips the close.
            OdbcSource = null;
            OdbcTableList = null;
            // The base clears the map headers and resets the status last, after the ODBC state is
            // gone.
            base.ResetSource();
        }
    }
}
