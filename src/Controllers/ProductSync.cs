/*
 * Keeps products in step with the remote store in both directions. Downward, a timer fires after
 * 60 seconds and stops itself. The sync then downloads, under the shared lock, every page changed
 * since the cache's last-updated time, saves the cache, refreshes the counters and restarts the
 * timer. Upward, ScheduleSave queues a product once per part number. A loop started in the
 * constructor takes each one, waits 10 seconds and saves it through ProductController.SaveAsync
 * under the same lock, so a download and a save never overlap.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.Updater;
using ReadyShipper.Windows.Main;
using com.nortetor.cordage.readycloud;
using ReadyShipper.ViewModels.Products;
using Timer = System.Timers.Timer;
using Product = ReadyShipper.Model.Product;

namespace ReadyShipper.Controllers
{
    public class ProductSync: IUpdater
    {
        private static ProductSync _instance;

        /// <summary>
        /// The handler stops the timer and StartSync restarts it after the download, so each sync
        /// begins 60 seconds after the previous one finished.
        /// </summary>
        public static readonly int SyncIntervalInMilliseconds = 60000;
        /// <summary>
        /// Delay after taking each queued product and before saving it.
        /// </summary>
        public static readonly int PersistIntervalInMilliseconds = 10000;

        /// <summary>
        /// Static, so every instance shares it with the download, the persist loop, ScheduleSave
        /// and SaveAllImmediately.
        /// </summary>
        private static readonly Object Locker = new Object();

        private static readonly BlockingCollection<Product> _queue = new BlockingCollection<Product>();
        /// <summary>
        /// Part numbers of queued products. An entry leaves the set only when its save attempt
        /// ends, and ScheduleSave ignores that part number until then.
        /// </summary>
        private static readonly HashSet<string> _queueSet = new HashSet<string>();

        /// <summary>
        /// Checked only between items, so a loop blocked in Take keeps waiting.
        /// </summary>
        private bool Stop;

        private readonly Timer _syncTimer = new Timer(SyncIntervalInMilliseconds);
        public static ProductSync Instance => _instance ?? (_instance = new ProductSync());

        public int Count => _queue.Count;

        /// <summary>
        /// Starts a persist loop over the shared static queue for each instance. The timer stays
        /// disabled until StartSync.
        /// </summary>
        public ProductSync()
        {
            Task.Factory.StartNew(PersistToRC);

            _syncTimer.Enabled = false;
            _syncTimer.Elapsed += (sender, args) =>
            {
                _syncTimer.Enabled = false;
                StopSync();
                Sync();
            };
        }

        /// <summary>
        /// Restarts the timer when the locked download ends, whether or not it threw.
        /// </summary>
        private void Sync()
        {
            Task.Factory.StartNew(() =>
            {
                lock (Locker)
                {
                    DownloadAll();
                }
            }).ContinueWith(r => StartSync());
        }

        /// <summary>
        /// Requests one page of products changed since GetLastUpdatedAt and skips those whose part
        /// number is waiting to be saved, so they are not rebuffered from the remote copy. Returns
        /// null on failure, which ends DownloadAll's loop.
        /// </summary>
        private ProductPage DownloadPage(int pageCount)
        {
            try
            {
                Log.Trace($"Start Product synchronization last_updated_at: {ProductController.Instance.GetLastUpdatedAt()}, page: {pageCount}...");

                ProductPage page = ReadyCloudApiClient.Products.getLastUpdated(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId,
                    ReadyShipper.ReadyCloud.Session.CurrentSession.Token, new java.sql.Date(ProductController.Instance.GetLastUpdatedAt()), pageCount);
                var list = UtilsHelper.ToNativeList<com.nortetor.cordage.readycloud.Product>(page.getResults())
                    .Where(p =>  !_queueSet.Contains(p.getPartNumber().ToString()))
                    .Select(p =>
                    {
                        Log.Trace($"Sync from RC, SKU: {p.getPartNumber()}, url: {p.getUrl()}, page: {pageCount}");
                        return Model.Buffers.ProductBuffer.Instance.Rebuffer(p);
                    }).ToList();

                ProductController.AddNewProductViewModelsIfDoNotExist(list);
                Log.Trace($"Synchronized {list.Count} products, count: {page.getCount()}, page: {pageCount}");
                return page;
            }
            catch (Exception e)
            {
                e.Log($"Failed to sync products, page: {pageCount}");
                return null;
            }
        }

        /// <summary>
        /// Pages until a page has no next link or a page fails. The save and counter refresh in
        /// finally run in both cases.
        /// </summary>
        private void DownloadAll()
        {
            if (!ReadyShipper.ReadyCloud.Session.CurrentSession.IsValid)
            {
                return;
            }
            var pc = ProductController.Instance;
            try
            {
                Log.Trace($"Start Product synchronization last_updated_at: {ProductController.Instance.GetLastUpdatedAt()}...");

                int pageCount = 1;
                ProductPage page = DownloadPage(pageCount);

                while (!string.IsNullOrEmpty(page?.getNext()))
                {
                    pageCount++;
                    page = DownloadPage(pageCount);
                }
                Log.Trace("Products synchronization is finished.");
            }
            finally
            {
                pc.SaveProductsToFile();
                pc.UpdateCounters();
            }
        }

        /// <summary>
        /// Only starts the timer, so the first sync comes one interval later.
        /// </summary>
        public void FirstStartSync()
        {
            StartSync();
        }

        public void StartSync()
        {
            _syncTimer.Start();
        }

        /// <summary>
        /// Cancels the pending tick and syncs now; the timer restarts after the download.
        /// </summary>
        public void StartSyncImmediately()
        {
            _syncTimer.Stop();
            Sync();
        }

        public void StopSync()
        {
            _syncTimer.Stop();
        }

        /// <summary>
        /// Ends the persist loop after its current item without interrupting a running save or
        /// download.
        /// </summary>
        public void StopAll()
        {
            _syncTimer.Stop();
            Stop = true;
        }

        /// <summary>
        /// Queues from a background task, so the product may not be queued yet when this returns.
        /// If its part number is already waiting, the first queued object is kept.
        /// </summary>
        public virtual void ScheduleSave(Product product)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    lock (Locker)
                    {
                        if (!_queueSet.Contains(product.PartNumber))
                        {
                            _queue.Add(product);
                            _queueSet.Add(product.PartNumber);

                            Log.Trace("Scheduled for save product, SKU: {0}, queueSize: {1}", product.PartNumber, _queue.Count);
                        }
                    }
                }
                catch (Exception e)
                {
                    e.Log("Failed to schedule product for saving, product: " + product);
                }
            });
        }

        /// <summary>
        /// Takes one product at a time and blocks while the queue is empty. It then sleeps for the
        /// persist interval and saves under the lock, blocking on SaveAsync's result. Success
        /// clears the dirty flag and frees the part number.
        /// </summary>
        private void PersistToRC()
        {
            while(!Stop)
            {
                Product product = null;
                try
                {
                    product = _queue.Take();
                    Thread.Sleep(PersistIntervalInMilliseconds);

                    lock (Locker)
                    {
                        Log.Trace("Sync to RC, SKU: {0}, url: {1}", product.PartNumber, product.CordageProduct.getUrl());
                        // The null token means this save is never cancelled. A null result also
                        // covers an invalid session.
                        var saved = ProductController.Instance.SaveAsync(product, null).Result;

                        if (saved == null)
                        {
                            // A failed save frees its SKU, so a later edit can queue it again,
                            // and the loop goes on with the next product.
                            _queueSet.Remove(product.PartNumber);
                            continue;
                        }

                        // After a create this is a new Product, so the flag is cleared on the
                        // returned object.
                        product = saved;

                        _queueSet.Remove(product.PartNumber);
                        product.CordageProduct.setDirty(false);
                    }
                }
                catch(Exception e)
                {
                    e.Log("Failed to persist Product to RC");
                    if (product != null)
                    {
                        // Like a failed save, a failed attempt frees its SKU.
                        lock (Locker)
                        {
                            _queueSet.Remove(product.PartNumber);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drains the queue on the calling thread under the lock and checks the token before each
        /// item. Buffered products are updated and the others are created. Each item frees its part
        /// number and calls callBack whether its save succeeded or failed, and cancelling leaves
        /// the rest queued.
        /// </summary>
        public void SaveAllImmediately(CancellationTokenSource tokenSource, Action callBack)
        {
            // Checked again after the lock is taken, because waiting for the lock can last a whole
            // download.
            if (tokenSource?.IsCancellationRequested == true)
            {
                return;
            }

            lock (Locker)
            {
                if (tokenSource?.IsCancellationRequested == true)
                {
                    return;
                }

                Log.Trace($"Saving immediately {_queue.Count} products ...");

                while (_queue.Count > 0)
                {
                    if (tokenSource?.IsCancellationRequested == true)
                    {
                        return;
                    }

                    Product product;
                    // TryTake can fail after the Count check because the persist loop's Take runs
                    // outside the lock.
                    if (!_queue.TryTake(out product))
                    {
                        break;
                    }

                    try
                    {
                        if (Model.Buffers.ProductBuffer.Instance.IsBuffered(product))
                        {
                            ReadyCloudApiClient.Products.update(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId,
                                ReadyShipper.ReadyCloud.Session.CurrentSession.Token, product.CordageProduct);
                            Log.Trace("Immediate save - Updated product in RC, SKU: {0}, url: {1}", product.PartNumber,
                                product.CordageProduct.getUrl());
                        }
                        else
                        {
                            ReadyCloudApiClient.Products.create(ReadyShipper.ReadyCloud.Session.CurrentSession.OrganizationId,
                                ReadyShipper.ReadyCloud.Session.CurrentSession.Token, product.CordageProduct);
                            Log.Trace("Immediate save - Created product in RC, SKU: {0}, buffered: {1}, url: {2}",
                                product.PartNumber, ProductBuffer.Instance.IsBuffered(product),
                                product.CordageProduct.getUrl());
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Log("Failed to save product immediately, SKU: " + product.PartNumber);
                    }
                    _queueSet.Remove(product.PartNumber);
                    Log.Trace($"Products left to save {_queue.Count}");

                    callBack?.Invoke();
                }
            }
        }
    }
}
