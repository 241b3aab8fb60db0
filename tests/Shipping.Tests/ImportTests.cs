/*
 * Tests order import: which parser the import worker picks and which orders it skips, the OrderMap
 * wrapper around a stored cordage map (its mapping rows, saving and source type), the wizard's
 * field and options pages, saving maps and reading them back, automatic import timing and sources,
 * the FTP login check and the wizard's page order. Most view models are taken bare through
 * DataTestSupport and given only the fields a test reads, and CsvMap and Wrap build an OrderMap
 * the same way. Tests that use preferences call EnsurePreferences first. Maps added to the shared
 * OrderMapManager instance stay there for the whole run, so each test uses its own map names.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using com.nortetor.cordage.autoimport;
using com.nortetor.cordage.config;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.orders;
using OrderMapManager = com.nortetor.cordage.plugins.ordermaps.OrderMapManager;
using com.nortetor.cordage.tablestorage;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Enumerators;
using ReadyShipper.Import;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.Dialogs.FtpLogin;
using Xunit;
using CordageOrderMap = com.nortetor.cordage.plugins.ordermaps.OrderMap;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    /// <summary>
    /// Tests of ImportWorker, plus the map helpers that the other test classes here use.
    /// </summary>
    public class ImportWorkerTests
    {
        [Fact]
        public void Init_PicksTheParserOfTheMapSourceType()
        {
            // A new cordage map is CSV by default (see CsvMap); setCSV(false) makes it a database
            // source, which is parsed by OdbcMapParser.
            var odbc = new CordageOrderMap("Db");
            odbc.setCSV(false);

            var csvWorker = new ImportWorker(new ImportView(CsvMap("Shop")));
            var odbcWorker = new ImportWorker(new ImportView(Wrap(odbc)));
            // A view with no map makes Init fail and leaves Importer null.
            var noMapWorker = new ImportWorker(new ImportView(null));

            Assert.True(csvWorker.Init());
            Assert.IsType<CSVMapParser>(csvWorker.Importer);
            Assert.True(odbcWorker.Init());
            Assert.IsType<OdbcMapParser>(odbcWorker.Importer);
            Assert.False(noMapWorker.Init());
            Assert.Null(noMapWorker.Importer);
        }

        [Theory]
        [InlineData("FBA", true)]
        [InlineData("UPS", false)]
        [InlineData("", false)]
        [InlineData(null, true)]
        public void ShouldSkip_NoOrderOrOrdersShippedByFba(string shipVia, bool skipped)
        {
            // Null stands for no order at all, and an empty string gives an order with no ship-via
            // set; both FBA and no order are skipped.
            var order = shipVia == null ? null : ParsedOrder(shipVia);

            Assert.Equal(skipped, ImportWorker.ShouldSkip(order));
        }

        internal static OrderMap CsvMap(string name)
        {
            return Wrap(new CordageOrderMap(name));
        }

        internal static OrderMap Wrap(CordageOrderMap map)
        {
            // Only the three fields the tested map logic reads: the wrapped cordage map, the
            // mapping rows and the source headers, both lists starting empty.
            return Bare<OrderMap>(("_cordageOrderMap", map), ("mappings", new ObservableCollection<ImportFieldMapping>()),
                ("<Headers>k__BackingField", new ObservableCollection<string>()));
        }

        private static Order ParsedOrder(string shipVia)
        {
            var order = new Order();
            // Empty text leaves the ship-via unset instead of setting an empty value.
            if (shipVia.Length > 0)
            {
                order.setShipVia(DBString.of(shipVia));
            }
            return order;
        }

        /// <summary>
        /// The worker takes its map from this view and reports progress into it; here those values
        /// are only stored.
        /// </summary>
        private class ImportView : IImportView
        {
            public ImportView(OrderMap map)
            {
                ImportMap = map;
            }

            public OrderMap ImportMap { get; }
            public double ProgressValue { get; set; }
            public int ProgressMaximum { get; set; }
            public bool IsCancelled { get; set; }
            public string OrderStartId { get; set; }
            public string OrderEndId { get; set; }
            public string FileName { get; set; }
            public string StepDescription { get; set; }
        }
    }

    public class OrderMapTests
    {
        /// <summary>
        /// Item SKU is given 3, which the next test shows as three mapping rows: the plain name,
        /// then #2 and #3.
        /// </summary>
        private static readonly LinkDestination OrderId = new LinkDestination("Order ID");
        private static readonly LinkDestination ItemSku = new LinkDestination("Item SKU", 3);

        [Fact]
        public void InitMappings_GivesOneRowPerRepeatLevel()
        {
            var map = ImportWorkerTests.CsvMap("Levels");

            // One row per destination and repeat level: Order ID once, and Item SKU at levels 1 to
            // 3.
            map.InitMappings(new[] { OrderId, ItemSku });

            Assert.Equal(new[] { "Order ID", "Item SKU", "Item SKU #2", "Item SKU #3" }, map.Mappings.Select(m => m.Destination));
        }

        [Fact]
        public void SaveMapping_StoresLinksLeavesDontImportUnlinkedAndRebuildsRepeats()
        {
            var cordageMap = new CordageOrderMap("Links");
            var map = ImportWorkerTests.Wrap(cordageMap);
            // The source columns offered for linking; NoneChoice is put ahead of them, as the
            // assertion below shows.
            map.InitHeaders(new[] { new TableColumn("Id", "text"), new TableColumn("Sku1", "text"), new TableColumn("Sku2", "text") });
            map.InitMappings(new[] { OrderId, ItemSku });
            map.Mappings[0].SourceHeader = "Id";
            map.Mappings[1].SourceHeader = "Sku1";
            map.Mappings[2].SourceHeader = "Sku2";

            // The wizard saves each time the page is left (Continue or Back); saving again must
            // not add the item columns twice.
            map.SaveMapping();
            map.SaveMapping();
            // Rebuilding the rows reads the links back from the cordage map: three are linked, and
            // the third SKU level is left at NoneChoice.
            map.InitMappings(new[] { OrderId, ItemSku });

            Assert.Equal(new[] { OrderMap.NoneChoice, "Id", "Sku1", "Sku2" }, map.Headers);
            Assert.Equal(new[] { "Id", "Sku1", "Sku2", OrderMap.NoneChoice }, map.Mappings.Select(m => m.SourceHeader));
            // No repeat link is stored for levels 2 or 3, even though Sku2 was linked to the
            // second SKU row.
            Assert.Null(cordageMap.getRepeatLink(ItemSku, 2));
            Assert.Null(cordageMap.getRepeatLink(ItemSku, 3));
            // Each row's source, NoneChoice included, is found among the headers.
            Assert.True(map.Mappings.All(m => m.IsSourceHeaderExistInSources));
        }

        [Fact]
        public void ParserNameAndEditing_FollowTheSourceType()
        {
            var cordageMap = new CordageOrderMap("Shop");
            var map = ImportWorkerTests.Wrap(cordageMap);
            // A new map is CSV and editable, and its parser name is the map name followed by the
            // source type, so Shop gives Shop CSV.
            Assert.Equal(("Shop CSV", true, true), (map.ParserName, map.IsCsv, map.IsEditEnabled));

            // Clearing IsCsv makes the map ODBC and changes the parser name to Shop ODBC.
            map.IsCsv = false;

            Assert.Equal(("Shop ODBC", true), (map.ParserName, map.IsOdbc));
        }
    }

    public class ImportFieldsMappingTests
    {
        [Fact]
        public void FieldSteps_LinkShipToColumnsAndCopyThemIntoBillTo()
        {
            var cordageMap = new CordageOrderMap("Wizard");
            var map = ImportWorkerTests.Wrap(cordageMap);
            map.InitHeaders(new[] { new TableColumn("Customer", "text"), new TableColumn("Town", "text") });
            // Only Map is set; the page is then driven through Activate with a wizard page number,
            // as the wizard would do.
            var fields = Bare<ImportFieldsMappingViewModel>();
            fields.Map = map;

            fields.Activate((byte)ImportMapWizardPages.ShipToAddress);
            // Copying is off on the ship-to page itself.
            Assert.False(fields.IsCopyEnabled);
            map.Mappings.Single(m => m.Destination == "Ship To Name").SourceHeader = "Customer";
            map.Mappings.Single(m => m.Destination == "Ship To City").SourceHeader = "Town";
            // Saving stores the two ship-to links in the cordage map before the page changes.
            fields.SaveMapping();
            fields.Activate((byte)ImportMapWizardPages.BillingAddress);
            Assert.True(fields.IsCopyEnabled);
            // On the billing page no field is linked yet, and copying is on because ship-to links
            // exist.
            Assert.All(map.Mappings, m => Assert.Equal(OrderMap.NoneChoice, m.SourceHeader));
            // Each linked ship-to field hands its column to the bill-to field of the same kind:
            // name to name, city to city.
            fields.CopyShipToIntoBillTo();

            var linked = map.Mappings.Where(m => m.SourceHeader != OrderMap.NoneChoice).Select(m => (m.Destination, m.SourceHeader));
            Assert.Equal(new[] { ("Bill To Name", "Customer"), ("Bill To City", "Town") }, linked);
            // The copy reaches the cordage map: BILL_TO[4] holds Town, the city's column, while
            // BILL_TO[1], a field left unlinked, has no link.
            Assert.Equal("Town", cordageMap.getFieldLink(FieldLists.BILL_TO[4]));
            Assert.Null(cordageMap.getFieldLink(FieldLists.BILL_TO[1]));
        }
    }

    public class ImportMapsTests
    {
        [Fact]
        public void SaveMap_StoresTheMapUnderItsNameAndBuiltInNamesAreRecognised()
        {
            // The preferences are made before the shared map manager is used.
            EnsurePreferences();
            // A map marked as built in is added to the shared manager, so its name is already
            // taken.
            var builtIn = new CordageOrderMap("Built-in Shop Orders") { isBuiltin = true };
            OrderMapManager.getInstance().addMap(builtIn);
            var cordageMap = new CordageOrderMap("");
            var options = Bare<ImportOptionsViewModel>();
            options.Map = ImportWorkerTests.Wrap(cordageMap);
            // An empty name keeps Continue off.
            Assert.False(options.IsContinueEnabled);

            options.Name = "Built-in Shop Orders";
            // Read while the name still equals the built-in map's, before the next name replaces
            // it.
            var builtInNameRefused = options.IsMapNameOfBuiltIn;
            options.Name = "Shop Orders 2";

            Assert.True(builtInNameRefused);
            Assert.False(options.IsMapNameOfBuiltIn);
            Assert.True(options.IsContinueEnabled);
            // Saving puts this very cordage map under the new name and leaves the built-in map
            // where it was.
            Assert.True(options.SaveMap());
            Assert.Same(cordageMap, OrderMapManager.getInstance().mapForName("Shop Orders 2"));
            Assert.Same(builtIn, OrderMapManager.getInstance().mapForName("Built-in Shop Orders"));
        }

        // Job: a map made in the wizard is there after the settings are read again, and one saved
        // to a map file and installed again has the same links and options.
        [Fact]
        public void SavedMap_IsReadBackWholeFromTheSettingsFileAndFromAMapFile()
        {
            var preferences = EnsurePreferences();
            var map = ImportWorkerTests.Wrap(new CordageOrderMap(""));
            // Sku3 is linked to the third SKU level with level 2 left empty, so that gap must
            // survive both round trips.
            map.InitHeaders(new[] { new TableColumn("Id", "text"), new TableColumn("Sku1", "text"), new TableColumn("Sku3", "text") });
            map.InitMappings(Fields);
            map.Mappings.Single(m => m.Destination == "Order ID").SourceHeader = "Id";
            map.Mappings.Single(m => m.Destination == "Item SKU").SourceHeader = "Sku1";
            map.Mappings.Single(m => m.Destination == "Item SKU #3").SourceHeader = "Sku3";
            map.SaveMapping();
            // Options set after SaveMapping still go out through SaveMap, and Describe compares
            // them too.
            map.IsTabDelimited = true;
            map.SelectedEncoding = "ISO-8859-1";
            map.IsUseBillIfNoShip = true;
            var options = Bare<ImportOptionsViewModel>();
            options.Map = map;
            options.Name = "Kept Shop Orders";
            Assert.True(options.SaveMap());
            // Unique temp names keep runs apart; both files are deleted in finally.
            var settingsPath = Path.Combine(Path.GetTempPath(), $"settings7-{Guid.NewGuid():N}.json");
            var mapPath = Path.Combine(Path.GetTempPath(), $"map-{Guid.NewGuid():N}.rsmap");
            try
            {
                // All the preferences, this map included, are written as a settings file, then
                // read back from it as a new Preferences.
                File.WriteAllBytes(settingsPath, preferences.getSerialized());
                // Writes the map file to mapPath; installing that file below puts a map of the
                // same name into the manager.
                Bare<ImportMapsViewModel>().ExportMap("KeptShopOrders.rsmap", mapPath);
                var reread = new Preferences(new FileSettings(settingsPath)).getOrderMaps().Cast<CordageOrderMap>().Single(m => m.getName() == "Kept Shop Orders");
                Assert.True(((com.nortetor.cordage.plugins.ordermaps.GeneralMapManager)OrderMapManager.getInstance()).installMap(new java.io.File(mapPath)));
                var installed = OrderMapManager.getInstance().mapForName("Kept Shop Orders");

                // The installed map must be a new object, so the comparison checks what the file
                // held, not the object in memory.
                Assert.NotSame((CordageOrderMap)map, installed);
                Assert.Equal(Describe(map), Describe(ImportWorkerTests.Wrap(reread)));
                Assert.Equal(Describe(map), Describe(ImportWorkerTests.Wrap(installed)));
            }
            finally
            {
                File.Delete(settingsPath);
                File.Delete(mapPath);
            }
        }

        private static readonly LinkDestination[] Fields = FieldLists.ORDER.Concat(FieldLists.LINE_ITEMS).ToArray();

        /// <summary>
        /// Joins every row's source, the map's columns and its options into one text. InitMappings
        /// first rebuilds the rows from the stored links, so wrappers of equal maps give equal
        /// text.
        /// </summary>
        private static string Describe(OrderMap map)
        {
            map.InitMappings(Fields);
            return string.Join("|", map.Mappings.Select(m => m.SourceHeader).Concat(((CordageOrderMap)map).getColumns().Select(c => c.name)))
                + $"|{map.Name}|{map.IsCsv}|{map.IsTabDelimited}|{map.SelectedEncoding}|{map.IsUseBillIfNoShip}";
        }

        [Fact]
        public void AllowDuplicateOrders_TickedAfterChoosingAMap_ReachesThatMap()
        {
            // Maps starts empty; choosing a map puts it into that list, as the assertion shows.
            var maps = Bare<ImportMapsViewModel>(("_maps", new ObservableCollection<OrderMap>()));
            var map = ImportWorkerTests.CsvMap("Duplicates");

            maps.SelectedMap = map;
            // Ticked after the choice, the option is passed on to the chosen map.
            maps.AllowDuplicateOrders = true;

            Assert.Equal(new[] { map }, maps.Maps);
            Assert.True(map.AllowDuplicateOrders);
        }
    }

    public class AutoImportTests
    {
        [Theory]
        [InlineData("Every 5 minutes", true, 300000)]
        [InlineData("Off", false, 0)]
        [InlineData("Every fortnight", false, 0)]
        public void ApplyNewPeriod_RunsTheTimerOnlyForAKnownPeriod(string period, bool running, double interval)
        {
            EnsurePreferences();
            // The timer starts at an odd interval so an untouched timer can be told apart: Off or
            // an unknown period stops it and keeps 1234567, while Every 5 minutes sets 300000 ms.
            using (var timer = new System.Timers.Timer(1234567))
            {
                timer.Start();
                // Only the two fields that ApplyNewPeriod reads are set.
                var worker = Bare<AutoImportWorker>(("_autoImportImplementation", new AutoImportImplementation()), ("_importTimer", timer));
                worker.SelectedPeriod = period;

                worker.ApplyNewPeriod();

                Assert.Equal(running, timer.Enabled);
                Assert.Equal(running ? interval : 1234567, timer.Interval);
                timer.Stop();
            }
        }

        [Fact]
        public void ImportTask_ReadsFtpSourcesFromTheirLocalCopy()
        {
            EnsurePreferences();
            var worker = Bare<AutoImportWorker>(("_autoImportImplementation", new AutoImportImplementation()));
            var task = (IImportTask)worker;
            worker.FtpSourceLocalFolder = "/tmp/auto-import";

            worker.SourceFolder = "ftp://example.invalid/in";
            var ftpSource = task.getSourceFolder();
            worker.SourceFolder = "/srv/orders";

            Assert.Equal("/tmp/auto-import", ftpSource);
            Assert.Equal("/srv/orders", task.getSourceFolder());
        }

        [Fact]
        public void AutoImportPercent_IsTheShareOfTheMaximum()
        {
            var worker = Bare<AutoImportWorker>();
            // With the maximum at its default of 0, the percent is 0.
            Assert.Equal(0, worker.AutoImportPercent);

            ((IImportView)worker).ProgressMaximum = 120;
            // ProgressMaximum is set through IImportView; 30 of 120 gives 25 percent.
            worker.ProgressValue = 30;

            Assert.Equal(25, worker.AutoImportPercent);
        }

        // The FTP login dialog starts with the auto import's source folder, a local folder as often
        // as an ftp:// address.
        [Theory]
        [InlineData("/srv/orders")]
        [InlineData("orders.example.invalid/in")]
        [InlineData("http://localhost/orders")]
        public void FtpLogin_ToAnAddressThatIsNoFtpUrl_FailsWithoutThrowing(string url)
        {
            // Username, password and address are set straight into the fields; for these addresses
            // Login must give false, not throw.
            var login = Bare<FtpLoginViewModel>(("_username", "shipper"), ("_password", "secret"), ("_url", url));

            Assert.False(login.Login());
        }

        [Theory]
        [InlineData("ftp://host/orders", true)]
        [InlineData("FTP://host/orders", false)]
        [InlineData("/home/orders", false)]
        public void IsFtp_OnlyLowerCaseFtpUrls(string path, bool ftp)
        {
            Assert.Equal(ftp, AutoImportViewModel.IsFtp(path));
        }
    }

    public class ImportWizardPageOrderTests
    {
        [Theory]
        [InlineData(ImportMapWizardPages.MapsPage, ImportMapWizardPages.Introduction, ImportMapWizardPages.MapsPage)]
        [InlineData(ImportMapWizardPages.PickSource, ImportMapWizardPages.Orders, ImportMapWizardPages.PickSourceType)]
        [InlineData(ImportMapWizardPages.Options, ImportMapWizardPages.MapsPage, ImportMapWizardPages.CustomFields)]
        [InlineData(ImportMapWizardPages.ImportProcess, ImportMapWizardPages.MapsPage, ImportMapWizardPages.MapsPage)]
        [InlineData(ImportMapWizardPages.AutoImportPage, ImportMapWizardPages.MapsPage, ImportMapWizardPages.MapsPage)]
        public void NextAndPrevious_StayWithinTheWizard(ImportMapWizardPages current, ImportMapWizardPages next, ImportMapWizardPages previous)
        {
            // Only CurrentPage is set; from the import process and auto import pages, both
            // directions lead to the maps page.
            var viewModel = Bare<ImportViewModel>();
            viewModel.CurrentPage = current;

            Assert.Equal(next, viewModel.GetNextWizardPage());
            Assert.Equal(previous, viewModel.GetPreviousWizardPage());
        }
    }
}
