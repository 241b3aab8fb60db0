/*
 * Keeps the main window's product list in step with the remote product store and with a compressed
 * cache file for each organization. On start it loads the cached products if there are any.
 * Otherwise it pages through the remote list, merges duplicates inside each page, deletes the
 * duplicate records remotely and saves the buffer to the cache. Both paths end by starting
 * ProductSync's timer. Each product passes through ProductBuffer.Rebuffer before a view model is
 * added on the UI thread, and only for products not already in the all-products folder. Most entry
 * points return early without a valid session, and FileService throws in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using com.nortetor.cordage.@base;
using com.nortetor.cordage.model;
using com.nortetor.cordage.readycloud;
using com.nortetor.cordage.util.dbtypes;
using java.lang;
using java.sql;
using org.joda.time.@base;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Utils.Collections;
using Exception = System.Exception;
using File = System.IO.File;
using Object = java.lang.Object;
using ProductFileService = com.nortetor.cordage.readycloud.ProductFileService;
using ProductService = com.nortetor.cordage.readycloud.ProductService;
using Date = java.sql.Date;
using Order = ReadyShipper.Model.Order;
using Path = System.IO.Path;
using Product = ReadyShipper.Model.Product;
using ProductFolderViewModel = ReadyShipper.ViewModels.Products.ProductFolderViewModel;
using ProductViewModel = ReadyShipper.ViewModels.Products.ProductViewModel;

namespace ReadyShipper.Controllers
{
    public class ProductController
    {
        private static ProductController _instance;

        private ProductFileService _fileService;
        /// <summary>
        /// Creates the file service on products.gz in the data directory the first time it is read
        /// with a valid session. Reading it without a valid session throws
        /// InvalidOperationException, even after the service exists, because the session check
        /// comes first.
        /// </summary>
        public ProductFileService FileService => 
            ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid ? 
                _fileService ?? (_fileService = new ProductFileService(Path.Combine(Env.ReadyShipperDataDirectory, "products.gz"))) 
                : throw new System.InvalidOperationException("User is not logged in.");

        private ViewModels.Main.MainWindowViewModel _owner;
        public ViewModels.Main.MainWindowViewModel Owner
        {
            // Falls back to the main window's view model whenever no owner has been set.
            get => _owner ?? Windows.Main.MainWindow.Instance.ViewModel;
            set => _owner = value;
        }

        /// <summary>
        /// Checked between pages by DownloadAllProducts. StopAll clears it, which ends a download
        /// after the current page, and DownloadAllProductsAndStartSync sets it back before
        /// downloading.
        /// </summary>
        public bool AllowDownloading { get; set; } = true;

        public ProductSync ProductSync { get; set; } = ProductSync.Instance;

        /// <summary>
        /// Set and cleared through the UI thread. SaveProductsToFile returns without saving while
        /// it is true, and UpdateCounters picks its branch from it.
        /// </summary>
        public bool DownloadingProducts { get; set; }

        /// <summary>
        /// True only while LoadCache runs. SaveProductsToFile returns without saving while it is
        /// set.
        /// </summary>
        public bool LoadingCache { get; set; }

        /// <summary>
        /// Allows at most five SaveAsync bodies to run against the remote API at once.
        /// </summary>
        private volatile SemaphoreSlim _saveSemaphore = new SemaphoreSlim(5);

        public ProductController()
        {
        }

        public static ProductController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProductController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Returns true when the organization's cache held at least one product, after rebuffering
        /// those products, adding their view models, refreshing the counters and starting the sync
        /// timer. Returns false on an empty cache, so the caller downloads instead. Exceptions from
        /// loading reach the caller, and LoadingCache is cleared on every exit.
        /// </summary>
        private bool LoadCache()
        {
            try
            {
                LoadingCache = true;
                java.util.List productsFromUser = FileService.load(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString());

                if (productsFromUser.isEmpty())
                    return false;
                Log.Trace($"Loaded from file {productsFromUser.size()} products.");

                var productsList = UtilsHelper.ToNativeList<com.nortetor.cordage.readycloud.Product>(productsFromUser)
                    .Select(p => Model.Buffers.ProductBuffer.Instance.Rebuffer(p)).ToList();
                AddNewProductViewModelsIfDoNotExist(productsList);
                UpdateCounters();
                StartSync();
                return true;
            }
            finally
            {
                LoadingCache = false;
            }
        }

        /// <summary>
        /// Runs in the background. A non-empty cache skips the download. Otherwise all pages are
        /// fetched, the buffer is saved and the sync timer is started. Any exception is logged and
        /// not rethrown, and in that case sync is not started.
        /// </summary>
        public void DownloadAllProductsAndStartSync()
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return;
            }

            Task.Factory.StartNew(() =>
            {
                try
                {
                    if(LoadCache())
                    {
                        return;
                    }
                    
                    // Set again here because StopAll may have cleared it during an earlier
                    // download.
                    AllowDownloading = true;
                    DownloadAllProducts();
                    // SaveProductsToFile returns early while DownloadingProducts is still true, so
                    // this save depends on DownloadAllProducts having cleared the flag.
                    SaveProductsToFile();
                    StartSync();
                }
                catch (System.Exception ex)
                {
                    ex.Log("Failed to download all products");
                }
            });
        }

        /// <summary>
        /// Fetches pages 1, 2, 3 and so on until a page has no next link or AllowDownloading turns
        /// false. For example, with three pages it calls DownloadPage(1), (2) and (3), then stops
        /// because page 3's next link is empty. The duplicates collected along the way are deleted
        /// afterwards, and the flag is cleared in finally even if a page throws.
        /// </summary>
        private void DownloadAllProducts()
        {
            try
            {
                Log.Trace("Start products downloading ...");
                Windows.Main.MainWindow.Instance.InUIthread(() =>
                {
                    DownloadingProducts = true;
                });

                // Collects duplicate keys across all pages, so they are deleted only after the
                // whole list has been read.
                var duplicates = new List<DBLong>();

                var pageCount = 1;

                var page = DownloadPage(pageCount, duplicates);

                while (!string.IsNullOrEmpty(page.getNext()) && AllowDownloading)
                {
                    pageCount++;
                    page = DownloadPage(pageCount, duplicates);
                }

                Log.Trace("Products downloading is finished.");

                RemoveDuplicates(duplicates);
            }
            finally
            {
                Windows.Main.MainWindow.Instance.InUIthread(() => { DownloadingProducts = false; });
            }
        }

        /// <summary>
        /// Deletes the duplicates one key at a time. A failed delete is logged and the remaining
        /// deletes still run, so the closing log reports how many were attempted.
        /// </summary>
        private void RemoveDuplicates(List<DBLong> duplicates)
        {
            Log.Trace($"Found {duplicates.Count} product duplicates, removing them ...");
            foreach (var pk in duplicates)
            {
                try
                {
                    ReadyCloudApiClient.Products.delete(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId, 
                        ReadyShipper.ReadyCloud.Session.CurrentSession.Token, pk);
                }
                catch (Exception ex)
                {
                    ex.Log($"Failed to remove product duplicate with pk {pk}");
                }
            }
            Log.Trace($"Removed {duplicates.Count} product duplicates.");
        }

        private void StartSync()
        {
            ProductSync.FirstStartSync();
        }

        /// <summary>
        /// Writes the buffer's products to the current organization's cache file, then sets the
        /// inspector's downloaded count from the file service. Nothing is saved while downloading,
        /// while loading the cache, or without a valid session. Save failures are only logged.
        /// </summary>
        public void SaveProductsToFile()
        {
            if (DownloadingProducts || LoadingCache || !ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return;
            }

            try
            {
                var productsArrayList = Model.Buffers.ProductBuffer.Instance.CordageBuffer.getProductsCopy();

                FileService.save(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString(), productsArrayList);

                Windows.Main.MainWindow.Instance.InUIthread(w =>  w.InspectorViewModel.ProductsDownloaded = FileService.getProducts(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString()).size());

                Log.Trace($"Saved to file {productsArrayList.size()} products.");
            }
            catch (System.Exception e)
            {
                e.Log("Failed to save products cache file.");
            }
        }

        /// <summary>
        /// Fetches one page and merges duplicates within that page only, then appends the duplicate
        /// keys to the shared list and adds view models for the merged products. The inspector
        /// total is set from the page's count, and the downloaded count grows by the merged size.
        /// For example, 100 results with 3 duplicates add 97.
        /// </summary>
        private com.nortetor.cordage.readycloud.ProductPage DownloadPage(int pageCount, List<DBLong> duplicates)
        {
            var page = ReadyCloudApiClient.Products.getPage(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId, 
                 ReadyShipper.ReadyCloud.Session.CurrentSession.Token,pageCount);

            Log.Trace($"Downloaded {page.getResults().size()} products, count: {page.getCount()}, pageCount: {pageCount}");

            ProductService.MergeResult mergingResult = ProductService.mergeDuplicates(page.getResults());
            duplicates.AddRange(UtilsHelper.ToArray<DBLong>(mergingResult.getDuplicates()));
            
            // The duplicate figure is results minus merged, for example 100 - 97 = 3.
            Log.Trace(
                $"After duplicates merging - {mergingResult.getMerged().size()} products, duplicates found {page.getResults().size() - mergingResult.getMerged().size()}, count: {page.getCount()}, pageCount: {pageCount}");

            var productsList = UtilsHelper.ToNativeList<com.nortetor.cordage.readycloud.Product>(mergingResult.getMerged())
                .Select(p => Model.Buffers.ProductBuffer.Instance.Rebuffer(p)).ToList();

            AddNewProductViewModelsIfDoNotExist(productsList);

            Windows.Main.MainWindow.Instance.InUIthread(w =>
            {
                w.InspectorViewModel.ProductsTotalCount = page.getCount();
                w.InspectorViewModel.ProductsDownloaded += mergingResult.getMerged().size();
            });
            return page;
        }

        /// <summary>
        /// Stops sync, then clears the second product type's list and the buffer. In the background
        /// it deletes remotely each product in the first type that has a key, and removes its view
        /// model on the UI thread only after that delete succeeds. When the loop ends it starts a
        /// fresh load-or-download and shows a message. Reset runs right after the task starts,
        /// without waiting for the deletes.
        /// </summary>
        public void RemoveAllProducts()
        {
            ProductSync.StopAll();

            Windows.Main.MainWindow.Instance.InUIthread(win => 
                win.ViewModel.ProductTypes[1].Clear());
            
            // The task loops over a ToList snapshot of this collection because items are removed
            // from the live collection as deletes succeed.
            BulkObservableCollection<ViewModels.Products.ProductViewModel> products = Windows.Main.MainWindow.Instance.InUIthread(win =>
                win.ViewModel.ProductTypes.First().Products);
            
            Model.Buffers.ProductBuffer.Instance.Clear();
            Task.Run(() =>
            {
                foreach (var product in products.ToList())
                {
                    // Products with no set key are skipped and stay in the collection.
                    if (product.CordageProduct != null && product.CordageProduct.getPk().isSet())
                    {
                        try
                        {
                            ProductService.delete(ReadyCloudApiClient.getProductsEndpointV2(), ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId,
                                ReadyShipper.ReadyCloud.Session.CurrentSession.Token, product.CordageProduct.getPk());
                        
                            Windows.Main.MainWindow.Instance.InUIthread(() => products.Remove(product));
                        }
                        catch (Exception ex)
                        {
                            ex.Log($"Failed to remove product with pk {product.CordageProduct.getPk()}");
                        }
                    }
                }

                DownloadAllProductsAndStartSync();
                
                Windows.Main.MainWindow.Instance.InUIthread(() => MessageBox.Show("Products Removed"));
            });
            Reset();
        }

        /// <summary>
        /// Runs on a worker under the semaphore. It updates the remote product when its URL is set;
        /// otherwise it creates one and returns a new Product built from the response. Returns null
        /// without a valid session, when cancellation was requested before the call, or on any
        /// failure. After a create, callers must use the returned object.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<Product> SaveAsync(Product product, CancellationTokenSource cancelToken)
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return null;
            }

            var result = await System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // Wait sits inside the try, so the finally releases the slot on every path
                    // out, including the cancellation return.
                    _saveSemaphore.Wait();
                    if (cancelToken?.IsCancellationRequested ?? false)
                    {
                        return null;
                    }
                    var buffered = Model.Buffers.ProductBuffer.Instance.IsBuffered(product);
                    Log.Trace("Persisting product to RC, SKU: {0}, buffered: {1}, url: {2} ...",
                        product.PartNumber, buffered, product.CordageProduct.getUrl());

                    // A set URL is the sign that the product already exists remotely.
                    if (product.CordageProduct.getUrl().isSet())
                    {
                         ReadyCloudApiClient.Products.update(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId, 
                             ReadyShipper.ReadyCloud.Session.CurrentSession.Token, product.CordageProduct);
                        Log.Trace("Updated product in RC, SKU: {0}, url: {1}", product.PartNumber,
                            product.CordageProduct.getUrl());
                    }
                    else
                    {
                        var cordageProduct = ReadyCloudApiClient.Products.create(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId, 
                            ReadyShipper.ReadyCloud.Session.CurrentSession.Token, product.CordageProduct);
                        // The variable is replaced so that the log and the return value refer to
                        // the created record.
                        product = cordageProduct.ToNative();
                        
                        Log.Trace("Created product in RC, SKU: {0}, buffered: {1}, url: {2}",
                            product.PartNumber, buffered,
                            product.CordageProduct.getUrl());
                    }

                    return product;
                }
                catch (Exception ex)
                {
                    ex.Log("Failed to save product : " + product.PartNumber);
                    // Only a 400 response that names a null or required field and ends with the
                    // create status code is shown in the error log; every other failure is only
                    // logged.
                    var innerExcText = ex.InnerException?.Message ?? string.Empty;
                    if (innerExcText.StartsWith("HTTP Response code 400 with message: "))
                    {
                        if (innerExcText.Contains("This field may not be null.") ||
                            innerExcText.Contains("This field is required."))
                        {
                            if (innerExcText.EndsWith("expected code: 201"))
                            {
                                Windows.Main.MainWindow.AddErrorLogWithDispatcher(
                                    $"Failed to save product : {product.PartNumber}. One of required fields is empty. Please contact RSX support.");
                            }
                        }
                    }
                    return null;
                }
                finally
                {
                    _saveSemaphore.Release();
                }
            });
            return result;
        }

        /// <summary>
        /// Adds a view model on the UI thread for each product that no view model in the
        /// all-products folder wraps yet. Except compares with the products' equality and also
        /// drops repeats within the input, so a list holding the same product twice adds one view
        /// model.
        /// </summary>
        public static void AddNewProductViewModelsIfDoNotExist(List<Product> products)
        {
            Windows.Main.MainWindow.Instance.InUIthread(win =>
            {
                products.Except(win.ViewModel.AllProductsFolder.Products.ToList().Select(p => p.WrappedValue))
                    .ToList().ForEach(mp =>
                    {
                        win.ViewModel.AllProductsFolder.Add(new ViewModels.Products.ProductViewModel(mp));
                    });
            });
        }

        /// <summary>
        /// Milliseconds of the cache's last-updated time. ProductSync uses it as the since-value
        /// for its change pages. Returns 0 without a valid session.
        /// </summary>
        public long GetLastUpdatedAt()
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return 0;
            }
            return FileService.getLastUpdated().getMillis();
        }

        public void Reset()
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return;
            }
            FileService.reset(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString());
        }

        /// <summary>
        /// With no download running, both inspector counters are set to the cached product count.
        /// During a download it saves, which returns early if DownloadingProducts is still set. It
        /// then fetches page 1 only for its total and sets the downloaded count from the cache.
        /// Exceptions in that task are not observed here.
        /// </summary>
        public virtual void UpdateCounters()
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return;
            }
            if (!DownloadingProducts)
            {
                Windows.Main.MainWindow.Instance.InUIthread(w =>
                {
                    w.InspectorViewModel.ProductsTotalCount = FileService.getProducts(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString()).size();
                    w.InspectorViewModel.ProductsDownloaded = FileService.getProducts(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString()).size();
                });
                return;
            }

            Task.Run(() =>
            {
                SaveProductsToFile();
                var page = ReadyCloudApiClient.Products.getPage(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId, 
                    ReadyShipper.ReadyCloud.Session.CurrentSession.Token,1);
                
                Windows.Main.MainWindow.Instance.InUIthread(w =>
                {
                    w.InspectorViewModel.ProductsTotalCount = page.getCount();
                    w.InspectorViewModel.ProductsDownloaded = FileService.getProducts(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId.ToString()).size();
                });
            });
        }
        
        /// <summary>
        /// Saves the cache before stopping sync. Both steps are skipped without a valid session.
        /// </summary>
        public void OnExit()
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return;
            }
            SaveProductsToFile();
            ProductSync.StopAll();
        }

        /// <summary>
        /// Clears the products of the owner's first two product types, so ProductTypes must hold at
        /// least two entries.
        /// </summary>
        public void Clear()
        {
            Owner.ProductTypes.First().Products.Clear();
            this.Owner.ProductTypes[1].Products.Clear();
        }

        /// <summary>
        /// Queues a save only when both products wrap a product, merge returns true, and source is
        /// left dirty.
        /// </summary>
        public void MergeProducts( Product source, Product duplicate)
        {
            if(source.CordageProduct != null && duplicate.CordageProduct != null && source.CordageProduct.merge(duplicate.CordageProduct))
            {
                if (source.CordageProduct.isDirty())
                {
                    ProductSync.ScheduleSave(source);
                }
            }
        }

        /// <summary>
        /// Only ends a running full download after its current page; ProductSync is not affected.
        /// </summary>
        public void StopAll()
        {
            AllowDownloading = false;
        }

        /// <summary>
        /// Builds a new, unsaved Product for each order item, across all boxes, whose part number
        /// has text; items without one are skipped. The part number is trimmed, and an unset weight
        /// or price becomes the UNSET value. Two items with the same part number give two products.
        /// </summary>
        public static List<Product> GetProductsFromOrder(Order order)
        {
            List<Product> listOfProducts = new List<Product>();

            foreach (var box in order.BoxItems)
            {
                foreach (var boxItem in box.OrderItems)
                {
                    if (!string.IsNullOrEmpty(boxItem?.PartNumber?.CordageValue?.getString()))
                    {
                        var product = new Product(new com.nortetor.cordage.readycloud.Product());
                        product.Quantity = boxItem.Quantity.AsInt();
                        product.PartNumber = boxItem.PartNumber.CordageValue.getString().Trim();
                        product.Description = boxItem.Description.ToString();
                        product.CreatedAt = boxItem.CreatedAt;
                        product.Link = boxItem.Link?.CordageValue?.getString();
                        product.UnitWeight = boxItem.Weight.CordageValue.isSet() ? boxItem.Weight?.CordageValue : DBWeight.UNSET;
                        product.Price = boxItem.UnitPrice.CordageValue.isSet() ? boxItem.UnitPrice?.CordageValue : DBMoney.UNSET;
                        product.CommodityCode = boxItem.CommodityCode?.CordageValue?.getString();
                        product.PickLocation = boxItem.PickLocation?.CordageValue?.getString();
                        product.OriginCountryCode = boxItem.OriginCountryCode?.CordageValue?.getString();
                        product.JointProduction = boxItem.JointProduction;
                        product.NetcostCode = boxItem.NetcostCode?.CordageValue?.getString();
                        product.NetcostBeginDate = boxItem.NetcostBeginDate;
                        product.NetcostEndDate = boxItem.NetcostEndDate;
                        product.ProducerInfoCode = boxItem.ProducerInfo?.CordageValue?.getString();
                        product.PreferenceCriteriaCode = boxItem.PreferenceCriteriaCode?.CordageValue?.getString();
                        product.ScheduleBCommodityCode = boxItem.ScheduleBCommodityCode?.CordageValue?.getString();
                        product.ExportTypeCode = boxItem.ExportTypeCode?.CordageValue?.getString();
                        listOfProducts.Add(product);
                    }
                }
            }

            return listOfProducts;
        }
    }

}
