/*
 * Shows and edits the shipping fields of the selected orders as one set of values, read and
 * written through GetValue and SetValue, with an IsSet flag beside each field. When the selection
 * changes, the ship-via list and tags are refreshed. If fetching on selection is on and no
 * selected order is shipped, shipping zones are loaded and estimates are recalculated on pool
 * tasks; each run is tracked in a queue of cancellation sources so that a newer run cancels older
 * ones. LoadActualRatesAsync fills the ShipTypeList options with each order's rates, keyed by
 * ReadyCloudId. Choosing a ShipType then copies the matching option's figures onto every order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using com.nortetor.cordage.orders;
using com.nortetor.orders;
using MahApps.Metro.Controls.Dialogs;
using ReadyShipper.Commands;
using ReadyShipper.Constants;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.NativeDBTypes;
using static ReadyShipper.Cordage.RatesService;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Windows.Main;
using Order = ReadyShipper.Model.Order;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public partial class ShippingDetailViewModel : InspectorOrderSectionViewModel
    {
        #region shipvia

        /// <summary>
        /// Rebuilt by RefreshShipViaList and exposed unchanged through ShipViaList.
        /// </summary>
        private List<string> _shipViaList;

        public string ShipVia
        {
            get => GetValue<NativeDBString>().ToString();
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as a new
                // value and is written.
                if (string.Equals(ShipVia, value, StringComparison.Ordinal))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged(nameof(ShipVia));
            }
        }

        public bool IsShipViaSet => IsSet<NativeDBString>();

        public List<string> ShipViaList => _shipViaList;

        public void RefreshShipViaList()
        {
            // Carrier names are the values of the default-company map for the default ship-from
            // country, not for the orders' own countries. Raising ShipVia as well makes bound
            // views match the current value against the new list.
            _shipViaList = Shippers.GetDefaultCompanies(DefaultShipFrom.Instance.GetCountry()).Values.ToList();
            OnPropertyChanged(nameof(ShipViaList));
            OnPropertyChanged(nameof(ShipVia));
        }

        #endregion

        #region shiptype

        private List<ShipTypeOption> _shipTypeList;
        /// <summary>
        /// Holds one source per running estimate recalculation. CancelRatesFetching drains and
        /// cancels them all. The selection handler checks whether its own source is still at the
        /// head of the queue to decide whether it should hide the loading indicator.
        /// </summary>
        private ConcurrentQueue<CancellationTokenSource> _activeTokens;
        /// <summary>
        /// Mirrors the stored Tags value. ResetTags reloads it, and _tags_CollectionChanged writes
        /// item edits back.
        /// </summary>
        private BulkObservableCollection<string> _tags;
        private bool _ratesCalculatingIndicator;

        public bool RatesCalculatingIndicator
        {
            get => _ratesCalculatingIndicator;
            set
            {
                if (_ratesCalculatingIndicator == value)
                    return;
                _ratesCalculatingIndicator = value;
                OnPropertyChanged();
            }
        }

        public string ShipType
        {
            get => GetValue<NativeDBString>().ToString();
            set
            {
                if (string.Equals(ShipType, value, StringComparison.Ordinal))
                    return;
                var newValue = new NativeDBString(value);
                SetValue(newValue);

                // Pushes the chosen option's cached per-order cost and delivery date onto the
                // orders. If no option has this name, null is passed and the orders keep their
                // estimates.
                var newShipTypeOption = ShipTypeList.Where(p => p.Name == newValue).FirstOrDefault();
                ApplyShipTypeOption(newShipTypeOption);

                OnPropertyChanged(nameof(ShipType));
            }
        }

        private void Orders_ItemPropertyChanged(object sender, string propertyName)
        {
            // A null property name means the whole order changed, so the tags are reloaded just as
            // for a Tags change.
            if (propertyName == null || propertyName == nameof(Order.Tags))
            {
                ResetTags();
                return;
            }

            if (propertyName == nameof(Order.ShipFromCountry) || propertyName == nameof(Order.ShipToCountry))
            {
                RefreshShipViaList();
            }
        }

        public ShippingDetailViewModel() : this(new BulkObservableCollection<Order>())
        {
        }

        public ShippingDetailViewModel(BulkObservableCollection<Order> orders) : this(orders,
            new ConcurrentBulkObservableCollection<IssueRootViewModel>())
        {
        }

        /// <summary>
        /// Handles every change to the selected orders. The lists and tags are always refreshed.
        /// Rate estimation needs a non-empty selection, the fetch-on-selection option turned on,
        /// and no shipped order in the selection.
        /// </summary>
        private async void _entities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshShipViaList();
            ResetTags();

            if (Count == 0 || IsRatesFetchingOnSelectionChanging == false)
            {
                return;
            }

            // Clears any indicator left over from an earlier run before deciding whether this run
            // starts.
            await SetRatesLoadingIndicatorVisibility(false);
            CancellationTokenSource peekToken;

            // Takes a snapshot, so later selection changes do not alter the list that the
            // background tasks walk.
            List<Order> copy = GetOrders().ToList();
            if (copy.Any(p => p.Shipped))
                return;
            // A single order gets no indicator. With two or more orders, the indicator stays shown
            // until this run finishes or a newer run takes over.
            if (copy.Count > 1)
            {
                //Visible loading indicator if rates count more then one
                await SetRatesLoadingIndicatorVisibility(true);
            }

            // Zones are loaded and awaited before the estimates start.
            await LoadShippingZoneAsync(copy);

            //Prevent multiple calls
            CancelRatesFetching();

            // The new source is queued after the older ones are cancelled, so it sits at the head
            // unless a newer selection change drains the queue or queues its own source first.
            var tcs = new CancellationTokenSource();
            _activeTokens.Enqueue(tcs);
            try
            {
                await RecalculateEstimatedSum(copy, tcs.Token);
            }
            catch (TaskCanceledException)
            {
                //Calculations canceled by a newer one are ignored
            }

            // Only the run that is still at the head, or any run once the queue is empty, hides
            // the indicator. For example, if run A is followed by run B, B's cancel removes A's
            // source and B queues its own, so when A ends B's source is at the head and A leaves
            // the indicator to B.
            if ((_activeTokens.TryPeek(out peekToken) && peekToken == tcs) || _activeTokens.IsEmpty)
            {
                await SetRatesLoadingIndicatorVisibility(false);
            }
        }

        protected virtual async Task SetRatesLoadingIndicatorVisibility(bool state)
        {
            // Runs at Send priority on the UI thread, so background continuations can await the
            // change to the panel.
            await Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new Action(() =>
                {
                    MainWindow.Instance.InspectorPanel.SetRatesLoadingIndicatorVisibility(state);
                })
            );
        }

        /// <summary>
        /// Does nothing above DEFAULT_RATES_FETCHING_LIMIT orders. Otherwise, for each order, it
        /// fetches rates and copies the amount and delivery date of the rate named like the order's
        /// ship type. An order whose lookup throws, or that has no matching rate, keeps its old
        /// estimate. Cancellation is checked between orders, so a GetRates call already in progress
        /// runs to the end.
        /// </summary>
        protected virtual Task RecalculateEstimatedSum(List<Order> orders, CancellationToken tkn)
        {
            //Skip recalculation if more then 20 rates
            return Task.Factory.StartNew(() =>
            {
                if (orders.Count > InspectorViewModel.DEFAULT_RATES_FETCHING_LIMIT)
                {
                    return;
                }

                foreach (Order o in orders)
                {
                    if (tkn.IsCancellationRequested)
                    {
                        return;
                    }

                    // The ship type is read before the lookup and then used to pick the matching
                    // rate.
                    NativeDBString prevShipType = o.ShipType;
                    List<RateTuple> rates = null;
                    try
                    {
                        rates = RatesService.GetRates(o.CordageOrder);
                    }
                    catch (com.nortetor.cordage.caching.NotSupportedCachingException ex)
                    {
                        Log.Debug(string.Format("Failed to get rates for {0}. {1}", o.OrderNumber, ex.getMessage()));
                        continue;
                    }
                    catch (Exception ex)
                    {
                        ex.Log(string.Format("Failed to get rates for {0}.", o.OrderNumber));
                        continue;
                    }

                    RateTuple prevRate = rates.FirstOrDefault(x => x.Name == prevShipType);

                    if (prevRate != null)
                    {
                        o.EstimatedShipCost = prevRate.Amount;
                        o.EstimatedDeliveryDate = prevRate.DeliveryDate;
                    }
                }
            }, tkn);
        }

        protected virtual Task LoadShippingZoneAsync(List<Order> orders)
        {
            return Task.Factory.StartNew(() =>
            {
                // Runs on one pool task with no token, so once started it sets the zone on every
                // order in the snapshot.
                orders.ForEach(o => { o.ShippingZone = CoreOrderService.getEffectiveUspsShippingZone(o.CordageOrder); });
            });
        }

        private void ShippingDetailViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A ShipVia change rebuilds the ship type options for the selected orders, keeping the
            // estimates already fetched. A new sum also re-raises its IsSet flag.
            if (e.PropertyName == nameof(ShipVia))
                SetShipTypeList(ShipTypes.GetShipTypes(GetOrders().ToList()));
            else if (e.PropertyName == nameof(SumOfEstimatedShipCost))
                OnPropertyChanged(nameof(IsSumOfEstimatedShipCostSet));
        }

        /// <summary>
        /// Reloads _tags from the value stored under the Tags name.
        /// </summary>
        public virtual void ResetTags() => _tags.ResetToIfNeeded(GetValue<List<string>>(nameof(Tags)));

        public ObservableCollection<string> Tags => _tags;

        public bool IsTagsSet => IsSet<List<string>>();

        #endregion

        public string ShippingStatus
        {
            get => GetValue<string>();
            set
            {
                if (string.Equals(ShippingStatus, value, StringComparison.Ordinal))
                    return;
                SetValue(value);
                OnPropertyChanged(nameof(ShippingStatus));
            }
        }

        public string ShippingProfile
        {
            get => GetValue<string>();
            set
            {
                if (string.Equals(ShippingProfile, value, StringComparison.Ordinal))
                    return;
                //Refresh the order bindings, so the displayed content correctly refreshed
                SetValue(value);
                foreach (Order order in GetOrders())
                {
                    order.OnPropertyChanged(null); // change all bindings of an order object
                }
                OnPropertyChanged(nameof(ShippingProfile));
            }
        }

        /// <summary>
        /// Drains the whole queue and cancels each source. If TryDequeue loses to another drainer,
        /// the loop simply checks for emptiness again.
        /// </summary>
        public void CancelRatesFetching()
        {
            while (!_activeTokens.IsEmpty)
            {
                CancellationTokenSource token;
                if (_activeTokens.TryDequeue(out token))
                    token?.Cancel();
            }
        }

        private void _tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset, Replace and Move events are ignored. Only item additions and removals write a
            // fresh copy of the list back.
            if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
                return;
            SetValue(_tags.ToList(), nameof(Tags));
        }

        public bool IsShipTypeSet => IsSet<NativeDBString>();
        /// <summary>
        /// The new keyword hides the base members of the same name.
        /// </summary>
        public new bool IsShippingStatusSet => IsSet<string>();
        public new bool IsShippingProfileSet => IsSet<string>();

        /// <summary>
        /// Rebuilt on every read from the display names of all ShippingStatus values, in the order
        /// values() returns them.
        /// </summary>
        public List<string> ShippingStatusList => new List<com.nortetor.cordage.orders.ShippingStatus>(
                com.nortetor.cordage.orders.ShippingStatus.values())
            .Select(s => s.getDisplayName()).ToList();

        /// <summary>
        /// Leaves out the default profile. The list is built anew on every read, so raising this
        /// name makes bindings fetch the current profiles.
        /// </summary>
        public IReadOnlyList<ShippingProfile> ShippingProfileList =>
            Settings7.Instance.ShippingProfiles.Where(profile => !(profile is DefaultShippingProfile)).ToList();

        public NativeDBMoney SumOfEstimatedShipCost
        {
            get
            {
                // Raised again whenever an order's figures it is summed from change.
                RegisterPropertyToRefresh(nameof(Order.Shipped), nameof(SumOfEstimatedShipCost));
                RegisterPropertyToRefresh(nameof(Order.ShipCost), nameof(SumOfEstimatedShipCost));
                RegisterPropertyToRefresh(nameof(Order.EstimatedShipCost), nameof(SumOfEstimatedShipCost));

                // A shipped order adds its actual ShipCost and an unshipped one its estimate. For
                // example, a shipped order that cost 5 plus an unshipped one estimated at 3 gives
                // 8. An empty selection returns UNSET.
                List<Order> orders = GetOrders().ToList();
                if (orders.Any() == false)
                    return NativeDBMoney.UNSET;

                Order firstOrder = orders.First();
                NativeDBMoney sum = firstOrder.Shipped ? firstOrder.ShipCost : firstOrder.EstimatedShipCost;

                orders.Skip(1).ToList().ForEach(p => sum += p.Shipped ? p.ShipCost : p.EstimatedShipCost);
                return sum;
            }
        }

        /// <summary>
        /// True if at least one order has an estimate, even when the others have none.
        /// </summary>
        public bool IsSumOfEstimatedShipCostSet => GetOrders().Any(p => p.EstimatedShipCost.IsSet);

        public NativeDBString EstimatedDeliveryDate => GetValue<NativeDBString>();
        public bool IsEstimatedDeliveryDateSet => IsSet<NativeDBString>();

        public string ShippingZone => GetValue<NativeDBInt>().ToString();
        public bool IsShippingZoneSet => IsSet<NativeDBInt>();

        public List<ShipTypeOption> ShipTypeList => _shipTypeList;

        public string ShipTimeAndDate
        {
            get => GetValue<NativeDBLong>().UnixTimeToString();
            set
            {
                // The current value is compared in its formatted text form, so text that formats
                // the same skips the write. New text is parsed back to Unix time.
                if (string.Equals(ShipTimeAndDate, value, StringComparison.Ordinal))
                    return;
                SetValue(NativeDBLong.ParseAsUnixTime(value));
                OnPropertyChanged(nameof(ShipTimeAndDate));
            }
        }

        public bool IsShipTimeAndDateSet => IsSet<NativeDBLong>();

        public DateTime? FutureShipDate
        {
            get => GetValue<NativeDBLong>().AsDateTimeForce();
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing a date that is already
                // empty does nothing.
                if (Nullable.Equals(FutureShipDate, value))
                    return;
                SetValue(new NativeDBLong(value));
                OnPropertyChanged(nameof(FutureShipDate));
            }
        }

        public bool IsFutureShipDateSet => IsSet<NativeDBLong>();

        /// <summary>
        /// ReadOnlyAttribute affects only the components that read it. The setter itself still
        /// converts the text into NativeDBMoney.
        /// </summary>
        [ReadOnly(true)]
        public string ShipCost
        {
            get => GetValue<NativeDBMoney>().ToString();
            set
            {
                if (string.Equals(ShipCost, value, StringComparison.Ordinal))
                    return;
                SetValue(new NativeDBMoney(value));
                OnPropertyChanged(nameof(ShipCost));
            }
        }

        public bool IsShipCostSet => IsSet<NativeDBMoney>();

        public bool Gift
        {
            // An unset value reads as false, and IsGiftSet tells that apart from a stored false.
            get => GetValue<NativeDBBoolean>().AsBoolean(false);
            set
            {
                if (Gift == value)
                    return;
                SetValue(new NativeDBBoolean(value));
                OnPropertyChanged(nameof(Gift));
            }
        }

        public bool IsGiftSet => IsSet<NativeDBBoolean>();

        public bool OnHold
        {
            get => GetValue<NativeDBBoolean>().AsBoolean(false);
            set
            {
                if (OnHold == value)
                    return;
                SetValue(new NativeDBBoolean(value));
                OnPropertyChanged(nameof(OnHold));
            }
        }

        public bool IsOnHoldSet => IsSet<NativeDBBoolean>();

        /// <summary>
        /// Off by default. While it is off, selection changes skip shipping zones and estimate
        /// recalculation.
        /// </summary>
        private bool _fetchingRatesOnSelectionChanging;

        public bool IsRatesFetchingOnSelectionChanging
        {
            get => _fetchingRatesOnSelectionChanging;
            set
            {
                if (_fetchingRatesOnSelectionChanging == value)
                    return;
                _fetchingRatesOnSelectionChanging = value;
                OnPropertyChanged();
            }
        }

        public async Task LoadActualRatesAsync(CancellationTokenSource cancelSource, Action onCompleted,
            Action<string, string> onFailed)
        {
            // The whole load runs on one pool task over a snapshot queue of the selected orders.
            // onCompleted is reached whether the load finishes, stops for cancellation or the
            // limit, or throws. The source is not passed to StartNew; it is checked only between
            // orders.
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    LoadActualRates(new Queue<Order>(GetOrders()), cancelSource, onCompleted, onFailed);
                }
                catch (Exception ex)
                {
                    // A failed load still completes, so the next request can start a new one.
                    ex.Log("Failed to load rates.");
                    onCompleted?.Invoke();
                }
            });
        }

        private void LoadActualRates(Queue<Order> orders, CancellationTokenSource cancelSource, Action onCompleted,
            Action<string, string> onFailed)
        {
            // Clears every option's cached figures first, so the options show only this load's
            // figures. An empty selection, or one above the limit, completes with the options left
            // empty.
            ShipTypeList.ForEach(option => option.ClearValues());

            if (orders == null || orders.Any() == false)
            {
                onCompleted?.Invoke();
                return;
            }

            //Skip recalculation if more then 20 rates
            if (orders.Count > InspectorViewModel.DEFAULT_RATES_FETCHING_LIMIT)
            {
                onCompleted?.Invoke();
                return;
            }

            while (orders.Any())
            {
                // Checked before each order, so the order being fetched finishes first.
                // onCompleted still runs after the break.
                if (cancelSource?.IsCancellationRequested == true)
                    break;

                Order order = orders.Dequeue();
                LoadActualRates(order, onFailed);
            }

            onCompleted?.Invoke();
        }

        protected virtual void LoadActualRates(Order order, Action<string, string> onFailed)
        {
            // Skips orders with no core order. On unsupported caching only a debug line is written
            // and onFailed is not called. A caching failure reports its root-cause message, and
            // any other error reports an empty message. After any failure rates stays null and the
            // method returns.
            if (order.CordageOrder == null) return;

            List<RateTuple> rates = null;
            try
            {
                rates = RatesService.GetRates(order.CordageOrder);
            }
            catch (com.nortetor.cordage.caching.NotSupportedCachingException ex)
            {
                Log.Debug(string.Format("Failed to get shipping rates. {0}", ex.getMessage()));
            }
            catch (com.nortetor.cordage.caching.CachingFailedException ex)
            {
                ex.Log();
                onFailed?.Invoke(order.OrderNumber, ex.RootCauseMessage());
            }
            catch (Exception ex)
            {
                ex.Log(string.Format("Failed to get rates for {0}.", order.OrderNumber));
                onFailed?.Invoke(order.OrderNumber, string.Empty);
            }

            if (rates == null) return;

            // Each rate whose name matches an option is stored on that option under the order's
            // ReadyCloudId. If the rate is also the order's current ship type, the order's own
            // estimate is updated as well. Rates with no matching option are dropped.
            foreach (RateTuple rate in rates)
            {
                // find ShipTypeOption relevant to this rate
                ShipTypeOption relevantShipTypeOption = ShipTypeList.Where(shipTypeOption =>
                    shipTypeOption.Name == rate.Name).FirstOrDefault();

                if (relevantShipTypeOption != null)
                {
                    relevantShipTypeOption.PutEstimatedShipCost(order.ReadyCloudId, rate.Amount);
                    relevantShipTypeOption.PutEstimatedDeliveryDate(order.ReadyCloudId, rate.DeliveryDate);

                    if (order.ShipType == rate.Name)
                    {
                        order.EstimatedShipCost = rate.Amount;
                        order.EstimatedDeliveryDate =
                            relevantShipTypeOption.GetEstimatedDeliveryDate(order.ReadyCloudId);
                    }
                }
            }
        }

        private void SetShipTypeList(List<ShipTypeOption> newList)
        {
            // Copies figures from an old option of the same name into each new option, so a
            // ShipVia change keeps rates already fetched. Raising ShipType makes bindings match
            // the current name against the new options.
            newList.ForEach(newOption => _shipTypeList?.FirstOrDefault(v => newOption.Name == v.Name)
                ?.CopyEstimatedValuesTo(newOption));

            _shipTypeList = newList;
            OnPropertyChanged(nameof(ShipTypeList));
            OnPropertyChanged(nameof(ShipType));
        }

        public void ApplyShipTypeOption(ShipTypeOption option)
        {
            if (option == null)
                return;

            // Overwrites each order's estimate with the option's value for that order's
            // ReadyCloudId. A null option leaves the orders unchanged.
            foreach (Order order in GetOrders().ToList())
            {
                order.EstimatedShipCost = option.GetEstimatedShipCost(order.ReadyCloudId);
                order.EstimatedDeliveryDate = option.GetEstimatedDeliveryDate(order.ReadyCloudId);
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Any change just re-raises ShippingProfileList, which rebuilds its list when read.
            OnPropertyChanged(nameof(ShippingProfileList));
        }
    }
}
