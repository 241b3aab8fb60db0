/*
 * Inspector section view model for the Asendia incoterm of the selected orders. The incoterm
 * choices are the intersection of the incoterms each order's ship type allows. Changes to an
 * order's ShipType, or to the orders collection, make it re-raise change notifications for
 * AsendiaIncoterm and IncotermOptions so the view reads both again. The incoterm value itself is
 * read and written through the base class's GetValue, SetValue and IsSet.
 */
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.asendia;
using com.nortetor.cordage.orders;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.Asendia
{
    public class AsendiaOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        /// <summary>
        /// This constructor subscribes to nothing, so an instance built this way never raises the
        /// ShipType or collection notifications.
        /// </summary>
        public AsendiaOrderOptionsViewModel()
        {
        }

        public AsendiaOrderOptionsViewModel(BulkObservableCollection<ReadyShipper.Model.Order> orders,
                                            ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
            this.ItemPropertyChanged += this.Order_ItemPropertyChanged;
            orders.CollectionChanged += this.Orders_CollectionChanged;
        }

        /// <summary>
        /// The allowed incoterms depend on the ship type, so a ShipType change refreshes both the
        /// value and the options list.
        /// </summary>
        private void Order_ItemPropertyChanged(object sender, string propertyName)
        {
            if (propertyName == "ShipType")
            {
                this.OnPropertyChanged("AsendiaIncoterm");
                this.OnPropertyChanged("IncotermOptions");
            }
        }

        private void Orders_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged("AsendiaIncoterm");
            this.OnPropertyChanged("IncotermOptions");
        }

        public IEnumerable<string> IncotermOptions { get { return this.GetIncotermOptions(); } }

        public string AsendiaIncoterm
        {
            get
            {
                return this.GetValue<string>();
            }

            // Setting the current value again returns early and raises no notification.
            set
            {
                if (this.AsendiaIncoterm == value)
                {
                    return;
                }

                this.SetValue(value);
                this.OnPropertyChanged();
            }
        }

        public bool IsAsendiaIncotermSet
        {
            get
            {
                return this.IsSet<string>();
            }
        }

        /// <summary>
        /// Options are intersected order by order. For example, if one order allows {DDP, DAP} and
        /// another allows {DAP}, only {DAP} remains. An order without a ship type contributes an
        /// empty set, which empties the result. The intersection is lazy and is evaluated when the
        /// view enumerates it.
        /// </summary>
        private IEnumerable<string> GetIncotermOptions()
        {
            var orders = this.GetOrders().ToList();
            if ( !orders.Any() )
            {
                return Enumerable.Empty<string>();
            }

            var allOptions = GetOrderIncotermOptions(orders.First().CordageOrder);
            foreach (var order in orders.Skip(1))
            {
                allOptions = allOptions.Intersect(GetOrderIncotermOptions(order.CordageOrder));
            }

            return allOptions;

        }

        /// <summary>
        /// Returns the type names of the incoterms allowed for the order's Asendia ship type, or an
        /// empty sequence when no ship type is set.
        /// </summary>
        public static IEnumerable<string> GetOrderIncotermOptions(Order order)
        {
            var shipType = new AsendiaOrder(order).getShipType();
            if (shipType == null )
            {
                return Enumerable.Empty<string>();
            }

            var incotermTypes = AsendiaIncotermType.getIncotermByShipType(shipType).ToNativeList();
            return incotermTypes.Select(type => (string)type.getTypeName()).ToList();
        }
    }
}
