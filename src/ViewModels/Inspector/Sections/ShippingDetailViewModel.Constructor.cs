using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public partial class ShippingDetailViewModel
    {
        /// <summary>
        /// The ship type list starts empty and is rebuilt from the orders whenever ShipVia is
        /// raised; tags are reloaded from the orders and written back when the user adds or
        /// removes one.
        /// </summary>
        public ShippingDetailViewModel(BulkObservableCollection<Order> orders,
                                       ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
            _shipTypeList = new List<ShipTypeOption>();
            _activeTokens = new ConcurrentQueue<CancellationTokenSource>();
            _tags = new BulkObservableCollection<string>();
            _tags.CollectionChanged += _tags_CollectionChanged;

            orders.CollectionChanged += _entities_CollectionChanged;
            orders.ItemPropertyChanged += Orders_ItemPropertyChanged;
            PropertyChanged += ShippingDetailViewModel_PropertyChanged;
            Settings7.Instance.ShippingProfiles.CollectionChanged += Items_CollectionChanged;
        }
    }
}
