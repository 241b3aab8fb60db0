/*
 * Imports orders for an IImportView in two steps. Init chooses an OrderFileImporter that matches
 * the view's map type. Start first reads every order sequentially, dropping skipped ones. It then
 * creates the remaining orders with at most two parallel workers and returns their ReadyCloud ids.
 * Progress, step text and cancellation go through the view, which the caller owns.
 */
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.data;
using com.nortetor.cordage.data.criteria;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.ordermaps;
using com.nortetor.cordage.util.criteria;
using com.nortetor.cordage.xml.pps;
using ReadyShipper.Model.Buffers;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Windows.Main;
using com.nortetor.plugins.modules.nortetor;
using java.lang;
using com.nortetor.cordage.util.dbtypes;
using String = System.String;
using Exception = System.Exception;

namespace ReadyShipper.Import
{
    public class ImportWorker
    {
        /// <summary>
        /// MaxDegreeOfParallelism for step 2, so at most two orders are created at the same time.
        /// </summary>
        private const int ParallelOrderCreationThreadCountLimit = 2;

        private IImportView _importView;
        public OrderFileImporter Importer { get; private set; }

        public ImportWorker(IImportView importView)
        {
            _importView = importView;
        }

        public bool Init()
        {
            if (_importView.ImportMap == null) return false;
            // The checks run in this order, so if a map has several type flags set, the last
            // matching one wins. Importer is not cleared beforehand.
            if (_importView.ImportMap.IsCsv) Importer = new CSVMapParser(_importView.ImportMap);
            if (_importView.ImportMap.IsOdbc) Importer = new OdbcMapParser(_importView.ImportMap);
            if (_importView.ImportMap.IsXml) Importer = NorteTorXmlService.createXmlImporter();
            if (_importView.ImportMap.IsPartyPlanSolutionsXml)
                Importer = PartyPlanSolutionsXmlService.createXmlImporter();

            return Importer != null;
        }

        public List<long> Start()
        {
            if (Importer == null)
            {
                Log.Error("Importer was not created.");
                return new List<long>();
            }

            if (_importView.ImportMap == null)
            {
                Log.Error("ImportMap is not set.");
                return new List<long>();
            }

            // Callers must call Init first; otherwise Importer is null and Start returns an empty
            // list.
            Importer.setFilename(_importView.FileName);
            _importView.ProgressValue = 0;

            // Both ids set give a range. Only one id set gives a single-id criterion. With neither
            // set, no criteria call is made.
            if (!String.IsNullOrWhiteSpace(_importView.OrderStartId) && !String.IsNullOrWhiteSpace(_importView.OrderEndId))
                Importer.setCriteria(new OrderIdRangeCriteria(_importView.OrderStartId, _importView.OrderEndId));
            else if (!String.IsNullOrWhiteSpace(_importView.OrderStartId) && String.IsNullOrWhiteSpace(_importView.OrderEndId))
                Importer.setCriteria(new OrderIdCriterion(_importView.OrderStartId));
            else if (String.IsNullOrWhiteSpace(_importView.OrderStartId) && !String.IsNullOrWhiteSpace(_importView.OrderEndId))
                Importer.setCriteria(new OrderIdCriterion(_importView.OrderEndId));

            var cordageOrders = new List<Order>();
            try
            {
                Importer.startImport(true);

                _importView.ProgressValue = 0;
                _importView.ProgressMaximum = 100;
                _importView.StepDescription = "Step 1 of 2: Analyzing Orders";
                // Every order that is read counts toward progress, skipped ones included.
                var importProgressValue = 0L;
                var isMaximumImportCountRounded = false;
                while (!_importView.IsCancelled)
                {
                    var cordageOrder = Importer.nextOrder();
                    if (cordageOrder == null) break;
                    _importView.ProgressValue = ++importProgressValue;

                    if (ShouldSkip(cordageOrder)) continue;

                    cordageOrders.Add(cordageOrder);

                    if (isMaximumImportCountRounded) continue;
                    // -1 means the total is not known yet. The first known total replaces the
                    // placeholder maximum of 100 once, for example 250 orders gives a maximum of
                    // 250. The total is only checked after an order that was not skipped.
                    if (Importer.getTotalWork() == -1) continue;

                    isMaximumImportCountRounded = true;
                    _importView.ProgressMaximum = Importer.getTotalWork();
                }

                if (cordageOrders.Count == 0)
                {
                    return new List<long>();
                }

                _importView.ProgressValue = 0;
                _importView.ProgressMaximum = cordageOrders.Count;
                _importView.StepDescription = "Step 2 of 2: Importing Orders";
                importProgressValue = 0L;
                // The counter is reset and progress now runs from 0 to the number of kept orders.
                System.Threading.Tasks.Parallel.ForEach(cordageOrders, new System.Threading.Tasks.ParallelOptions() {MaxDegreeOfParallelism = ParallelOrderCreationThreadCountLimit}, (cordageOrder, loopState) =>
                {
                    if (_importView.IsCancelled)
                    {
                        loopState.Stop();
                        return;
                    }

					// When AllowDuplicateOrders is false, duplicates are skipped. AutoImportWorker
					// sets this flag from its overwrite setting.
					var skipDuplicates = !_importView.ImportMap.AllowDuplicateOrders;

                    var order = OrderController.Instance.Create(cordageOrder, skipDuplicates);

                    if (order == null)
                    {
                        // importProgressValue is shared by both workers, so Interlocked keeps each
                        // increment whole.
                        System.Threading.Interlocked.Increment(ref importProgressValue);
                        _importView.ProgressValue = importProgressValue;
                        return;
                    }

                    // The diff is cleared before notifying, so that isOrderDirty afterward
                    // reflects only changes made by the notification handlers.
                    order.CordageOrder.clearDiff();

                    OrderBuffer.PostNewOrderNotifications(order.CordageOrder);

                    if (order.CordageOrder.isOrderDirty())
                    {
                        OrderUpdater.Instance.SaveImmediately(order);
                    }
                    // The id is written back onto the Cordage order, and this is how the final
                    // list learns which orders were created.
                    cordageOrder.setReadyCloudId(DBLong.of(order.ReadyCloudId));

                    System.Threading.Interlocked.Increment(ref importProgressValue);
                    _importView.ProgressValue = importProgressValue;
                    Log.Debug("Imported order: {0}, threadId: {1}, progress: {2}, maximum: {3}", order.ReadyCloudId, System.Threading.Tasks.Task.CurrentId, _importView.ProgressValue, _importView.ProgressMaximum);
                });

                // Orders that never got an id read as -1 and are dropped, because Create returned
                // null or cancellation stopped the loop. Example: 5 orders with 2 null creates
                // give 3 ids.
                return cordageOrders.Select(x => x.getReadyCloudId().longValue(-1)).Where(x => x != -1).ToList();
            }
            catch (Exception ex)
            {
                var message = string.Format("Import failed. {0}", ex.Message);
                ex.Log(message);
                MainWindow.AddErrorLogWithDispatcher(message);
                // Any failure, including one from a parallel worker, discards partial results and
                // returns an empty list, even if some orders were already created.
                return new List<long>();
            }
        }

        public static bool ShouldSkip(Order order)
        {
            // The ship via must equal "FBA" exactly, by ordinal, case-sensitive comparison.
            return order == null || order.getShipVia().toString("").Equals("FBA");
        }
    }
}
