/*
 * Imports products from a CSV file into the main window's first product folder, shown as a
 * progress dialog. InitParser must run first: it parses the file, fills Headers and loads the
 * weight unit names. The user maps each product field property to a header name or to NoneChoice.
 * ParseAndMergeDuplicates reads every row by those names into Product objects, one per SKU. Start
 * runs Update on a background task, which saves new SKUs through the ProductController one at a
 * time and merges known ones, then logs a summary. Cancel signals the token that Update checks
 * between products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.tablestorage;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.ViewModels.Dialogs.ProgressBar;
using ReadyShipper.ViewModels.Main;
using java.lang;
using ReadyShipper.Windows.Main;
using ReadyShipper.Constants;

namespace ReadyShipper.ViewModels.Import
{
    public class ImportProductsViewModel : CustomProgressBarDialogViewModel, IMainWindowViewModelChild
    {
        /// <summary>
        /// Throws the parser's exception when parsing failed. By then _parser already holds the new
        /// parser, while Headers keeps its earlier list.
        /// </summary>
        public void InitParser(string filePath)
        {
            UnitWeightTypes = DBWeight.Unit.getVisibleWeightUnits().Select(u => u.getDisplayName()).ToArray();
            _parser = new CSVParser(filePath);
            // The parser reports failure through its exception field, which is checked right
            // after.
            _parser.call();
            if (_parser.exception != null)
            {
                throw _parser.exception;
            }

            var headers =
                UtilsHelper.ToNativeList<TableColumn>(_parser.getColumns())
                    .Where(c => !string.IsNullOrWhiteSpace(c.name))
                    .Select(c => c.name)
                    .ToList();
            // NoneChoice comes first, so the default value of every mapping is in the list.
            headers.Insert(0, NoneChoice);
            Headers = headers;
        }

        /// <summary>
        /// Update returns false without doing anything while this is null.
        /// </summary>
        public MainWindowViewModel Owner
        {
            get { return _owner; }
            set
            {
                if (Equals(_owner, value))
                {
                    return;
                }
                _owner = value;
                OnPropertyChanged(nameof(Owner));
            }
        }

        public ProductController Controller
        {
            get { return _controller; }
            set
            {
                if (Equals(_controller, value))
                {
                    return;
                }
                _controller = value;
                OnPropertyChanged(nameof(Controller));
            }
        }

        public override string Title => "Importing Products";
        public override string Caption => $"Importing {Count} products.";
        /// <summary>
        /// Cancel first signals any run in progress and drops its token, then the counters are
        /// reset. ContinueWith runs however Update ends, whether it returns false or throws, so the
        /// completed event is always raised with null.
        /// </summary>
        public override void Start()
        {
            Cancel();

            ProcessedCount = 0;
            Count = 0;
            _cancelToken = new CancellationTokenSource();

            // Async import because it freezes UI frequently.
            Task.Factory.StartNew(() => Update(_cancelToken))
                .ContinueWith(t => RaiseCompletedEvent(null));
        }

        public override void Cancel()
        {
            // A null token is skipped, since null == false is false. A token already signalled is
            // not signalled again.
            if (_cancelToken?.IsCancellationRequested == false)
            {
                _cancelToken.Cancel();
            }
            // The token is dropped here, but a running Update keeps its own reference to it and
            // still sees the cancellation.
            Clear();
        }

        public void Clear()
        {
            _cancelToken = null;
        }

        public List<string> Headers
        {
            get { return _headers; }
            private set
            {
                if (Equals(_headers, value))
                {
                    return;
                }
                _headers = value;
                OnPropertyChanged(nameof(Headers));
            }
        }

        /// <summary>
        /// This and the mapping properties after it each hold the CSV header chosen for one product
        /// field, or NoneChoice. ParseAndMergeDuplicates reads each column by that header name.
        /// </summary>
        public string PartNumber
        {
            get { return _partNumber; }
            set
            {
                if (string.Equals(_partNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _partNumber = value;
                OnPropertyChanged(nameof(PartNumber));
            }
        }

        public string PickLocation
        {
            get { return _pickLocation; }
            set
            {
                if (string.Equals(_pickLocation, value, StringComparison.Ordinal))
                {
                    return;
                }
                _pickLocation = value;
                OnPropertyChanged(nameof(PickLocation));
            }
        }

        public string UnitWeight
        {
            get { return _unitWeight; }
            set
            {
                if (string.Equals(_unitWeight, value, StringComparison.Ordinal))
                {
                    return;
                }
                _unitWeight = value;
                OnPropertyChanged(nameof(UnitWeight));
            }
        }

        public string[] UnitWeightTypes
        {
            get { return _unitWeightTypes; }
            private set
            {
                if (Equals(_unitWeightTypes, value))
                {
                    return;
                }
                _unitWeightTypes = value;
                OnPropertyChanged(nameof(UnitWeightTypes));
            }
        }

        /// <summary>
        /// The display name of a weight unit. While this is NoneChoice, any row with a weight stops
        /// the whole parse.
        /// </summary>
        public string UnitWeightType
        {
            get { return _unitWeightType; }
            set
            {
                if (string.Equals(_unitWeightType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _unitWeightType = value;
                OnPropertyChanged(nameof(UnitWeightType));
            }
        }

        public string UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                if (string.Equals(_unitPrice, value, StringComparison.Ordinal))
                {
                    return;
                }
                _unitPrice = value;
                OnPropertyChanged(nameof(UnitPrice));
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public string OriginCountryCode
        {
            get { return _originCountryCode; }
            set
            {
                if (string.Equals(_originCountryCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _originCountryCode = value;
                OnPropertyChanged(nameof(OriginCountryCode));
            }
        }

        public string JointProduction
        {
            get { return _jointProduction; }
            set
            {
                if (string.Equals(_jointProduction, value, StringComparison.Ordinal))
                {
                    return;
                }
                _jointProduction = value;
                OnPropertyChanged(nameof(JointProduction));
            }
        }

        public string CommodityCode
        {
            get { return _commodityCode; }
            set
            {
                if (string.Equals(_commodityCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _commodityCode = value;
                OnPropertyChanged(nameof(CommodityCode));
            }
        }

        public string NetcostCode
        {
            get { return _netcostCode; }
            set
            {
                if (string.Equals(_netcostCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _netcostCode = value;
                OnPropertyChanged(nameof(NetcostCode));
            }
        }

        public string NetcostBeginDate
        {
            get { return _netcostBeginDate; }
            set
            {
                if (string.Equals(_netcostBeginDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _netcostBeginDate = value;
                OnPropertyChanged(nameof(NetcostBeginDate));
            }
        }

        public string NetcostEndDate
        {
            get { return _netcostEndDate; }
            set
            {
                if (string.Equals(_netcostEndDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _netcostEndDate = value;
                OnPropertyChanged(nameof(NetcostEndDate));
            }
        }

        public string ProducerInfoCode
        {
            get { return _producerInfoCode; }
            set
            {
                if (string.Equals(_producerInfoCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _producerInfoCode = value;
                OnPropertyChanged(nameof(ProducerInfoCode));
            }
        }

        public string ScheduleBCommodityCode
        {
            get { return _scheduleBCommodityCode; }
            set
            {
                if (string.Equals(_scheduleBCommodityCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _scheduleBCommodityCode = value;
                OnPropertyChanged(nameof(ScheduleBCommodityCode));
            }
        }

        public string PreferenceCriteriaCode
        {
            get { return _preferenceCriteriaCode; }
            set
            {
                if (string.Equals(_preferenceCriteriaCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _preferenceCriteriaCode = value;
                OnPropertyChanged(nameof(PreferenceCriteriaCode));
            }
        }

        public string ProductLink
        {
            get { return _productLink; }
            set
            {
                if (string.Equals(_productLink, value, StringComparison.Ordinal))
                {
                    return;
                }
                _productLink = value;
                OnPropertyChanged(nameof(ProductLink));
            }
        }

        public string ProductCondition
        {
            get { return _productCondition; }
            set
            {
                if (string.Equals(_productCondition, value, StringComparison.Ordinal))
                {
                    return;
                }
                _productCondition = value;
                OnPropertyChanged(nameof(ProductCondition));
            }
        }

        public string ExportTypeCode
        {
            get { return _exportTypeCode; }
            set
            {
                if (string.Equals(_exportTypeCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _exportTypeCode = value;
                OnPropertyChanged(nameof(ExportTypeCode));
            }
        }

        private string GetValue(int row, string property)
        {
            // Unmapped fields read as an empty string, so they overwrite the product's value with
            // "" rather than leaving it.
            if (property == NoneChoice || _parser == null)
            {
                return string.Empty;
            }
     
            return _parser.getValue(row, property);
        }

        /// <summary>
        /// Returns false when there is no owner or no parsed file. Any exception is logged and
        /// rethrown, so it surfaces in the continuation set up by Start.
        /// </summary>
        public bool Update(CancellationTokenSource cancelTokenSource)
        {
            try
            {           
                if (Owner == null || _parser == null)
                {
                    return false;
                }

                // We should to import products to the Pool folder
                if (Owner.SelectedProductFolder == null)
                {
                    // Don't use Owner.SelectedProductFolder directly. Symbiose because of binds in debug window.
                    Owner.SelectedProductFolder = Owner.ProductTypes.First();
                }       
                // The second product folder is emptied before importing, so ProductTypes must hold
                // at least two entries or this throws.
                Owner.ProductTypes[1].Clear();

                // Load all existing products from Pool
                var products = Owner.ProductTypes.First().SkuToProductDictionary();

                // This counts rows, while ProcessedCount counts products after duplicate SKUs were
                // merged. Example: 10 rows where 2 share a SKU give 9 processed.
                Count = _parser.getNumberOfRows();
                int importedCount = 0;
                // An empty list here, for example when a weight column is mapped without a unit
                // type, makes the loop do nothing and the summary report zero.
                var productsForImport = ParseAndMergeDuplicates();
                foreach (var productForImport in productsForImport)
                {
                    // Checked only between products; a save already started is waited for.
                    if (cancelTokenSource?.IsCancellationRequested == true)
                    {
                        break;
                    }

                    // If product doesn't exist jet inside Pool, just add it.
                    Product existingProduct;
                    if (!products.TryGetValue(productForImport.PartNumber, out existingProduct) || existingProduct == null)
                    {
                        products.Add(productForImport.PartNumber, productForImport);
                        // Wait makes each save finish before the next product, so saves never
                        // overlap and importedCount is final before the summary. If the save task
                        // faults, reading Result throws, Wait rethrows, and the outer catch logs
                        // it.
                        Controller.SaveAsync(productForImport, cancelTokenSource)
                            .ContinueWith(task =>
                            {
                                // The product stays saved, but it is neither counted nor shown
                                // once the owner is gone.
                                if (Owner == null)
                                {
                                    return;
                                }

                                if (task.Result == null)
                                {
                                    MainWindow.AddLogWithDispatcher("Failed to import product with sku: " + productForImport.PartNumber + ".",
                                        SeverityLevel.Error);
                                    return;
                                }

                                // A successful save is added both to the all-products folder and
                                // to the recent folder.
                                importedCount++;
                                Owner.AllProductsFolder.Add(new Products.ProductViewModel(task.Result));
                                Owner.RecentProductsFolder.Add(new Products.ProductViewModel(task.Result));
                            })
                             .Wait();
                    }
                    else
                    {
                        // Merge products data
                        Controller.MergeProducts(existingProduct, productForImport);
                    }
                    ProcessedCount++;
                }

                // The updated figure is ProcessedCount minus importedCount, so failed saves also
                // land in it. Example: 5 processed, 2 new and saved, 1 new that failed: "2 new
                // products" and "3 updated".
                MainWindow.AddLogWithDispatcher(
                    $"Product import finished. {ProcessedCount} records found. {importedCount} new products were added and {ProcessedCount - importedCount} products were updated.",
                    SeverityLevel.Warn);
                Controller.UpdateCounters();
                return true;
            }
            catch (System.Exception exc)
            {
                exc.Log();
                throw;
            }
        }

        /// <summary>
        /// Each row takes the buffered product for its SKU, or a new container, and every mapped
        /// field is written onto it. A later row with the same SKU is merged into the first one.
        /// Returns an empty list when no file was parsed, or when a weight is present but no unit
        /// type is chosen.
        /// </summary>
        public List<Product> ParseAndMergeDuplicates()
        {
            if (_parser == null)
            {
                return new List<Product>();
            }           

            Count = _parser.getNumberOfRows();

            var products = new Dictionary<string, Product>();
            for (var i = 0; i < Count; i++)
            {
                var sku = GetValue(i, PartNumber);
                // Trimmed so " A1 " and "A1" become the same key both here and in Update.
                sku = sku?.Trim(); // Remove white from both end
                var product = ProductBuffer.Instance.GetBySku(sku);
                if (product == null)
                {
                    // No product for this SKU in the buffer: a new container stamped with the
                    // local time in ticks.
                    product = GenerateNewNotBufferedProduct();
                    product.CreatedAt = DateTime.Now.Ticks;
                }

                product.PartNumber = sku;
                product.PickLocation = GetValue(i, PickLocation);
                product.Description = GetValue(i, Description);
                product.OriginCountryCode = GetValue(i, OriginCountryCode);
                product.Link = GetValue(i, ProductLink);
                product.CommodityCode = GetValue(i, CommodityCode);
                product.NetcostCode = GetValue(i, NetcostCode);
                product.ProducerInfoCode = GetValue(i, ProducerInfoCode);
                product.ScheduleBCommodityCode = GetValue(i, ScheduleBCommodityCode);
                product.PreferenceCriteriaCode = GetValue(i, PreferenceCriteriaCode);
                product.Condition = GetValue(i, ProductCondition);
                product.ExportTypeCode = GetValue(i, ExportTypeCode);

                // Don't break parsing, when an exception was happened
                try
                {
                    // A bad value is logged with its row index and leaves the field as it was,
                    // without stopping the parse. The two date fields below work the same way.
                    product.JointProduction = new NativeDBBoolean(DBBoolean.of(GetValue(i, JointProduction)));
                }
                catch (System.Exception)
                {
                    Log.Error($"Row {i}: Unable to parse '{GetValue(i, JointProduction)}' as boolean.");
                }

                // Don't break parsing, when an exception was happened
                try
                {
                    product.NetcostBeginDate = new NativeDBLong(GetValue(i, NetcostBeginDate));
                }
                catch (System.Exception)
                {
                    Log.Error($"Row {i}: Unable to parse '{GetValue(i, NetcostBeginDate)}' as long.");
                }
                // Don't break parsing, when an exception was happened
                try
                {
                    product.NetcostEndDate = new NativeDBLong(GetValue(i, NetcostEndDate));
                }
                catch (System.Exception)
                {
                    Log.Error($"Row {i}: Unable to parse '{GetValue(i, NetcostEndDate)}' as long.");
                }

                var weightStr = GetValue(i, UnitWeight);
                try
                {
                    // An empty weight leaves UnitWeight untouched. A weight with no unit type
                    // warns the user and drops every row parsed so far.
                    if (!string.IsNullOrWhiteSpace(weightStr))
                    {
                        if (UnitWeightType == NoneChoice)
                        {
                            UIDiagnostic.Warning("Select Unit Weight Type before upload.");
                            return new List<Product>();
                        }
                        product.UnitWeight = new NativeDBWeight(weightStr, DBWeight.Unit.ofDisplayName(UnitWeightType));
                    }
                }
                catch (NumberFormatException)
                {
                    Log.Error($"Row {i}: Unable to parse '{weightStr}' as weight.");
                }

                var priceStr = GetValue(i, UnitPrice);
                try
                {
                    // Don't import Price, if it is an empty
                    if (!string.IsNullOrWhiteSpace(priceStr))
                    {
                        // Prices are always read as US dollars, and an empty price leaves the
                        // existing one.
                        product.Price = new NativeDBMoney(priceStr, "USD");
                    }
                }
                catch (NumberFormatException)
                {
                    Log.Error($"Row {i}: Unable to parse '{priceStr}' as unit price.");
                }

                // Merge duplicates
                Product storedProduct;
                // Keys are compared case-sensitively, so "A1" and "a1" stay separate products. The
                // first row kept for an SKU absorbs the later ones through CordageProduct.merge.
                if (!products.TryGetValue(product.PartNumber, out storedProduct) || storedProduct == null)
                {
                    products.Add(product.PartNumber, product);
                }
                else
                {
                    storedProduct.CordageProduct.merge(product.CordageProduct);
                }
            }
            return new List<Product>(products.Values);
        }

        /// <summary>
        /// Starts with a quantity of zero and is not placed in the ProductBuffer.
        /// </summary>
        public Product GenerateNewNotBufferedProduct()
        {
            // Not a real product, just a container for all data needed for import
            var cordageProduct = new com.nortetor.cordage.readycloud.Product();
            cordageProduct.setQuantity(DBInt.of("0"));
            return new Product(cordageProduct);
        }

        /// <summary>
        /// Shown as the first header choice, and the default for every field mapping and for the
        /// weight unit.
        /// </summary>
        private const string NoneChoice = "[Don't Import]";

        private CSVParser _parser;
        private MainWindowViewModel _owner;
        private CancellationTokenSource _cancelToken;

        /// <summary>
        /// Defaults to the shared ProductController instance.
        /// </summary>
        private ProductController _controller = ProductController.Instance;
        private List<string> _headers = new List<string>();

        private string _partNumber = NoneChoice;
        private string _pickLocation = NoneChoice;
        private string _unitWeight = NoneChoice;
        /// <summary>
        /// Stays empty until InitParser fills it with the visible weight unit names.
        /// </summary>
        private string[] _unitWeightTypes = new string[] { };
        private string _unitWeightType = NoneChoice;

        private string _unitPrice = NoneChoice;
        private string _description = NoneChoice;
        private string _originCountryCode = NoneChoice;
        private string _jointProduction = NoneChoice;
        private string _commodityCode = NoneChoice;
        private string _netcostCode = NoneChoice;
        private string _netcostBeginDate = NoneChoice;
        private string _netcostEndDate = NoneChoice;
        private string _producerInfoCode = NoneChoice;
        private string _scheduleBCommodityCode = NoneChoice;
        private string _preferenceCriteriaCode = NoneChoice;
        private string _productLink = NoneChoice;
        private string _productCondition = NoneChoice;
        private string _exportTypeCode = NoneChoice;
    }
}
