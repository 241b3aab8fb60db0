using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    /// <summary>
    /// Section over the selected orders. A property change of any selected order is passed on
    /// through ItemPropertyChanged, so a subclass can refresh the values it computes.
    /// </summary>
    public abstract class InspectorOrderSectionViewModel : InspectorSectionViewModel<Order>
    {
        public event ItemPropertyChangedEventHandler<Order> ItemPropertyChanged;

        protected InspectorOrderSectionViewModel()
            : this(new BulkObservableCollection<Order>(), new ConcurrentBulkObservableCollection<IssueRootViewModel>())
        {
        }

        protected InspectorOrderSectionViewModel(BulkObservableCollection<Order> orders,
                                                 ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
            orders.ItemPropertyChanged += (sender, propertyName) => ItemPropertyChanged?.Invoke(sender, propertyName);
        }

        public IEnumerable<Order> GetOrders()
        {
            return GetEntities();
        }

        /// <summary>
        /// The choices of the field that every selected order allows; none without orders.
        /// </summary>
        protected IEnumerable<string> GetOptions(FieldDescription<CordageOrder> fieldDescription)
        {
            var orders = GetOrders().ToList();
            if (!orders.Any())
                return Enumerable.Empty<string>();

            return orders.Skip(1)
                .Aggregate(fieldDescription.GetOptions(orders.First().CordageOrder),
                           (options, order) => options.Intersect(fieldDescription.GetOptions(order.CordageOrder)))
                .ToList();
        }
    }
}
