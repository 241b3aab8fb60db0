/*
 * Checks the export-map view models against the engine's export map they wrap. The mapping and
 * sequence pages write links and column order into it, and the destination flags exclude one
 * another. A saved map reads back alike from the settings file and from a map file. Wrap gives the
 * view-model map empty Headers and Mappings collections to fill, and Describe flattens a map into
 * one string so two maps compare in one assertion. Further classes test the wizard's page order
 * and the ODBC adapter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using com.nortetor.cordage.config;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.odbc;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Export;
using ReadyShipper.Odbc;
using ReadyShipper.Odbc.Adapters;
using ReadyShipper.ViewModels.Export;
using Xunit;
using CordageExportMap = com.nortetor.cordage.tablestorage.ExportOrderMap;
using ExportOrderMapManager = com.nortetor.cordage.tablestorage.ExportOrderMapManager;
using TableColumn = com.nortetor.cordage.tablestorage.TableColumn;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    public class ExportMapTests
    {
        [Fact]
        public void FieldSteps_WriteLinkedColumnsInTheChosenSequence()
        {
            var cordageMap = new CordageExportMap();
            var map = Wrap(cordageMap);
            map.InitHeaders(new[] { new TableColumn("ID", "text"), new TableColumn("TOTAL", "text"), new TableColumn("CITY", "text") });
            var fields = Bare<ExportFieldsMappingViewModel>();
            fields.Map = map;

            // Activate fills map.Mappings with the given page's destination fields, so each page's
            // edits are saved before the next page is activated.
            fields.Activate((byte)ExportMapWizardPages.Orders);
            map.Mappings.Single(m => m.Destination == "Order ID").ColumnName = "ID";
            map.Mappings.Single(m => m.Destination == "Order Total").ColumnName = "TOTAL";
            // A column of a single space counts as no link: Notes ends with no field link in the
            // last assertion.
            map.Mappings.Single(m => m.Destination == "Notes").ColumnName = " ";
            fields.SaveMapping();
            fields.Activate((byte)ExportMapWizardPages.ShipAddress);
            map.Mappings.Single(m => m.Destination == "Ship To City").ColumnName = "CITY";
            fields.SaveMapping();

            // LoadColumns fills this empty collection with the linked columns in page order: ID
            // and TOTAL from the order page, then CITY.
            var sequence = Bare<ExportFieldsSequenceViewModel>(("<Columns>k__BackingField", new ObservableCollection<string>()));
            sequence.Map = map;
            sequence.LoadColumns();
            Assert.Equal(new[] { "ID", "TOTAL", "CITY" }, sequence.Columns);
            sequence.SelectedColumn = "CITY";
            // From index 2 the first move gives ID, CITY, TOTAL and the second CITY, ID, TOTAL;
            // the third, at the top, changes nothing. The result is read from the engine map, so
            // the moves write through to it.
            sequence.MoveSelectedColumn(-1);
            sequence.MoveSelectedColumn(-1);
            sequence.MoveSelectedColumn(-1);

            Assert.Equal(new[] { "CITY", "ID", "TOTAL" }, cordageMap.getSequence());
            Assert.Equal("CITY", sequence.SelectedColumn);
            Assert.Null(cordageMap.getFieldLink(FieldLists.ORDER.Single(f => f.toString() == "Notes")));
        }

        [Fact]
        public void DestinationType_ChoosingOneClearsTheOthersAndUnchoosingChangesNothing()
        {
            var map = Wrap(new CordageExportMap());

            // Choosing XML clears the other kinds; setting ODBC to false while it already is must
            // leave XML chosen.
            map.IsXml = true;
            map.IsOdbc = false;

            Assert.Equal((false, true, false, false), (map.IsCsv, map.IsXml, map.IsOdbc, map.IsPartyPlanSolutionsXml));
        }

        // Job: a map made in the wizard is there after the settings are read again, and one saved
        // to a map file and installed again has the same links and options.
        [Fact]
        public void SavedMap_IsReadBackWholeFromTheSettingsFileAndFromAMapFile()
        {
            var preferences = EnsurePreferences();
            var cordageMap = new CordageExportMap();
            var map = Wrap(cordageMap);
            map.InitHeaders(new[] { new TableColumn("ID", "text"), new TableColumn("TOTAL", "text") });
            map.InitMappings(FieldLists.ORDER);
            map.Mappings.Single(m => m.Destination == "Order ID").ColumnName = "ID";
            map.Mappings.Single(m => m.Destination == "Order Total").ColumnName = "TOTAL";
            map.SaveMapping();
            // The sequence reverses the header order, so a read-back that fell back to header
            // order would not match.
            map.Sequence = new[] { "TOTAL", "ID" };
            map.IsOdbc = true;
            map.OdbcTable = "ORDERS_OUT";
            map.IsTabDelimited = true;
            var options = Bare<ExportOptionsViewModel>();
            options.Map = map;
            options.Name = "Kept Export";
            Assert.True(options.SaveMap());
            // Fresh GUIDs keep the temporary files of different runs apart; the finally block
            // deletes them even when an assertion fails.
            var settingsPath = Path.Combine(Path.GetTempPath(), $"settings7-{Guid.NewGuid():N}.json");
            var mapPath = Path.Combine(Path.GetTempPath(), $"map-{Guid.NewGuid():N}.rsmap");
            try
            {
                File.WriteAllBytes(settingsPath, preferences.getSerialized());
                Bare<ExportMapsViewModel>().ExportMap("KeptExport.rsmap", mapPath);
                // A new Preferences over the written file gives the read-back map; Single fails
                // unless exactly one map is named Kept Export.
                var reread = new Preferences(new FileSettings(settingsPath)).getExportMaps().Cast<CordageExportMap>().Single(m => m.getName() == "Kept Export");
                Assert.True(ExportOrderMapManager.getInstance().installMap(new java.io.File(mapPath)));
                var installed = ExportOrderMapManager.getInstance().mapForName("Kept Export");

                Assert.NotSame(cordageMap, installed);
                Assert.Equal(Describe(map), Describe(Wrap(reread)));
                Assert.Equal(Describe(map), Describe(Wrap(installed)));
            }
            finally
            {
                File.Delete(settingsPath);
                File.Delete(mapPath);
            }
        }

        /// <summary>
        /// InitMappings first fills Mappings with the column linked to each order field. The string
        /// then joins those columns, the header names and the sequence with |, and adds the name,
        /// ODBC flag, table and tab flag, so the kept map ends in TOTAL|ID|Kept
        /// Export|True|ORDERS_OUT|True. Calling it changes the map's Mappings.
        /// </summary>
        private static string Describe(ExportOrderMap map)
        {
            map.InitMappings(FieldLists.ORDER);
            return string.Join("|", map.Mappings.Select(m => m.ColumnName).Concat(map.CordageMap.getColumns().Select(c => c.name)).Concat(map.Sequence))
                + $"|{map.Name}|{map.IsOdbc}|{map.OdbcTable}|{map.IsTabDelimited}";
        }

        /// <summary>
        /// Bare sets _cordageMap and gives Headers and Mappings empty collections, which
        /// InitHeaders and InitMappings fill.
        /// </summary>
        internal static ExportOrderMap Wrap(CordageExportMap map)
        {
            return Bare<ExportOrderMap>(("_cordageMap", map), ("<Headers>k__BackingField", new ObservableCollection<string>()),
                ("<Mappings>k__BackingField", new ObservableCollection<ExportFieldMapping>()));
        }
    }

    public class ExportWizardPageOrderTests
    {
        /// <summary>
        /// Rows are current, next, previous. From the maps page, next is the introduction and
        /// previous stays put; from the export process, both lead back to the maps page.
        /// </summary>
        [Theory]
        [InlineData(ExportMapWizardPages.MapsPage, ExportMapWizardPages.Introduction, ExportMapWizardPages.MapsPage)]
        [InlineData(ExportMapWizardPages.CustomFields, ExportMapWizardPages.Sequence, ExportMapWizardPages.LineItems)]
        [InlineData(ExportMapWizardPages.Options, ExportMapWizardPages.MapsPage, ExportMapWizardPages.Sequence)]
        [InlineData(ExportMapWizardPages.ExportProcess, ExportMapWizardPages.MapsPage, ExportMapWizardPages.MapsPage)]
        public void NextAndPrevious_StayWithinTheWizard(ExportMapWizardPages current, ExportMapWizardPages next, ExportMapWizardPages previous)
        {
            var viewModel = Bare<ExportViewModel>();
            viewModel.CurrentPage = current;

            Assert.Equal(next, viewModel.GetNextWizardPage());
            Assert.Equal(previous, viewModel.GetPreviousWizardPage());
        }
    }

    public class OdbcAdapterTests
    {
        [Fact]
        public void EngineReadsTheSourceThroughTheAdapter_RowCountFromDatabaseReloadsFirst()
        {
            var source = new SampleTable();
            ReadOnlyOdbcSource adapter = new CordageReadOnlyOdbcSourceAdapter(source);

            adapter.setWhereRestriction("STATUS = 'NEW'");
            adapter.open();
            // The cached count is 0 because LoadNumberOfRecords has not run; the database count is
            // 2 because it first loads the count of the two ids Open set.
            var cached = adapter.getNumberOfRows();
            var fresh = adapter.getNumberOfRowsFromDatabase();

            Assert.Equal((0, 2), (cached, fresh));
            Assert.Equal("STATUS = 'NEW'", source.GetWhereRestriction());
            // Row 1 gives "7", the second id, so the row index reaches the source unchanged.
            Assert.Equal("7", adapter.getValue(1, "ID"));
        }

        /// <summary>
        /// Open fills two ids and the count changes only in LoadNumberOfRecords, which tells a
        /// cached count from a reloaded one.
        /// </summary>
        private class SampleTable : IReadOnlyOdbcSource
        {
            private string _where;
            private int _records;
            private string[] _ids;

            public WinOdbcSourceMeta GetMeta() => null;
            public string GetSourceColumnNameByLink(string columnLink) => columnLink;
            public string GetQuotedIdentifier(string identifier) => "\"" + identifier + "\"";
            public IReadOnlyList<TableColumn> GetColumns() => new TableColumn[0];
            public string GetValue(int row, string columnName) => _ids[row];
            public int GetNumberOfRecords() => _records;
            public void LoadNumberOfRecords() => _records = _ids.Length;
            public void Open() => _ids = new[] { "5", "7" };
            public void Close() => _ids = null;
            public string GetWhereRestriction() => _where;
            public void SetWhereRestriction(string value) => _where = value;
        }
    }
}
