/*
 * Keeps an observable list of order folders, relays each folder's events as controller-level
 * events with the controller as sender, and pushes date ranges and sorting down to the folders.
 * The constructor builds the default set and subscribes to each folder, then watches the
 * collection so that folders added or removed later are subscribed or unsubscribed. A date range
 * is turned into a start and end point once and applied to every folder that is not marked
 * CustomContent. Reset inserts fresh default folders at the front and drops everything after them,
 * and those changes go through the same subscription path.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Folders.Events;
using ReadyShipper.Utils.Extensions;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Folders;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ReadyShipper.Controllers
{
    public class OrderFoldersController : PropertyNotifier
    {
        public ObservableCollection<CompactOrderFolder> Folders { get; }

        /// <summary>
        /// Each typed accessor searches Folders on every read and returns the first match. First
        /// throws InvalidOperationException if no folder of that type is in the list, so the
        /// collection must always hold one of each.
        /// </summary>
        public InboxFolderViewModel Inbox => Folders.OfType<InboxFolderViewModel>().First();
        public ShippingGenieFolderViewModel ShippingGenie => Folders.OfType<ShippingGenieFolderViewModel>().First();
        public ShippedFolderViewModel Shipped => Folders.OfType<ShippedFolderViewModel>().First();
        public AllOrdersFolderViewModel AllOrders => Folders.OfType<AllOrdersFolderViewModel>().First();

        /// <summary>
        /// This uses the same lookup as the accessors above, but it is virtual, so a derived
        /// controller can override it.
        /// </summary>
        public virtual LastImportedFolderViewModel LastImported => Folders.OfType<LastImportedFolderViewModel>().First();

        /// <summary>
        /// Every relay delegate passes the controller as sender plus the folder that raised the
        /// change. The item-level delegates also pass the folder's own event args unchanged.
        /// </summary>
        public delegate void FolderChangedEventHandler(OrderFoldersController sender, CompactOrderFolder folder);
        public delegate void FolderItemsCountChangedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderItemsCountChangedEventArgs args);
        public delegate void FolderItemAddedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderItemAddedEventArgs args);
        public delegate void FolderItemReplacedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderItemReplacedEventArgs args);
        public delegate void FolderItemRemovedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderItemRemovedEventArgs args);
        public delegate void FolderItemMovedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderItemMovedEventArgs args);
        public delegate void FolderNotFoundItemsRemovedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderNotFoundItemsRemovedEventArgs args);
        public delegate void FolderBrokenContentFoundEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderBrokenContentFoundEventArgs args);
        public delegate void FolderUIOrdersCountChangedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderUIItemsCountChangedEventArgs args);
        public delegate void FolderUIOrderVisibilityChangedEventHandler(OrderFoldersController sender, CompactOrderFolder folder, FolderUIItemVisibilityChangedEventArgs args);

        public event FolderChangedEventHandler FolderRCFilterChanged;
        public event FolderChangedEventHandler FolderRCSortingChanged;
        public event FolderChangedEventHandler FolderNativeFilterChanged;
        public event FolderChangedEventHandler FolderCustomContentLoaded;

        public event FolderItemsCountChangedEventHandler OrdersCountChanged;
        public event FolderItemAddedEventHandler OrderAdded;
        public event FolderItemReplacedEventHandler OrderReplaced;
        public event FolderItemRemovedEventHandler OrderRemoved;
        public event FolderItemMovedEventHandler OrderMoved;
        public event FolderNotFoundItemsRemovedEventHandler NotFoundOrdersRemoved;

        public event FolderBrokenContentFoundEventHandler BrokenContentFound;

        public event FolderUIOrdersCountChangedEventHandler UIOrdersCountChanged;
        public event FolderUIOrderVisibilityChangedEventHandler UIOrderVisibilityChanged;

        public event NotifyCollectionChangedEventHandler FoldersCollectionChanged;

        public OrderFoldersController()
        {
            // The default folders are added through the collection initializer before the
            // CollectionChanged handler is attached, so they raise nothing here. That is why they
            // are subscribed explicitly in this loop.
            Folders = GenerateDefaultFolders();
            foreach (var folder in Folders)
                SubscribeEvents(folder);
            Folders.CollectionChanged += Folders_CollectionChanged;
        }


        protected void SubscribeEvents(CompactOrderFolder folder)
        {
            // Unsubscribing first makes repeated calls harmless: removing a handler that is not
            // attached does nothing in C#, and a folder subscribed twice would otherwise relay
            // each event twice.
            UnsubscribeEvents(folder);

            folder.RCFilterChanged += Folder_RCFilterChanged;
            folder.RCSortingChanged += Folder_RCSortingChanged;
            folder.NativeFilterChanged += Folder_NativeFilterChanged;
            folder.CustomContentLoaded += Folder_CustomContentLoaded;

            folder.ItemsCountChanged += Folder_ItemsCountChanged;
            folder.ItemAdded += Folder_ItemAdded;
            folder.ItemReplaced += Folder_ItemReplaced;
            folder.ItemRemoved += Folder_ItemRemoved;
            folder.ItemMoved += Folder_ItemMoved;
            folder.NotFoundItemsRemoved += Folder_NotFoundItemsRemoved;

            folder.BrokenContentFound += Folder_BrokenContentFound;

            folder.UIItemsCountChanged += Folder_UIItemsCountChanged;
            folder.UIItemVisibilityChanged += Folder_UIItemVisibilityChanged;
        }

        protected void UnsubscribeEvents(CompactOrderFolder folder)
        {
            folder.RCFilterChanged -= Folder_RCFilterChanged;
            folder.RCSortingChanged -= Folder_RCSortingChanged;
            folder.NativeFilterChanged -= Folder_NativeFilterChanged;
            folder.CustomContentLoaded -= Folder_CustomContentLoaded;

            folder.ItemsCountChanged -= Folder_ItemsCountChanged;
            folder.ItemAdded -= Folder_ItemAdded;
            folder.ItemReplaced -= Folder_ItemReplaced;
            folder.ItemRemoved -= Folder_ItemRemoved;
            folder.ItemMoved -= Folder_ItemMoved;
            folder.NotFoundItemsRemoved -= Folder_NotFoundItemsRemoved;

            folder.BrokenContentFound -= Folder_BrokenContentFound;

            folder.UIItemsCountChanged -= Folder_UIItemsCountChanged;
            folder.UIItemVisibilityChanged -= Folder_UIItemVisibilityChanged;
        }

        private void Folders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OldItems is null for an Add and NewItems is null for a Remove, so the empty list
            // makes the loop run zero times. A Move lists the same folder in both, so it is
            // unsubscribed and then subscribed again, with no net change.
            foreach (CompactOrderFolder folder in e.OldItems ?? new List<CompactOrderFolder>())
                UnsubscribeEvents(folder);

            foreach (CompactOrderFolder folder in e.NewItems ?? new List<CompactOrderFolder>())
                SubscribeEvents(folder);

            // This forwards the collection itself as sender, not the controller, along with the
            // original args.
            FoldersCollectionChanged?.Invoke(sender, e);
        }


        /// <summary>
        /// The cast throws InvalidCastException if the sender is not a CompactOrderFolder.
        /// SubscribeEvents only attaches these handlers to CompactOrderFolder instances.
        /// </summary>
        private void Folder_RCFilterChanged(object sender, EventArgs e)
            => FolderRCFilterChanged?.Invoke(this, (CompactOrderFolder)sender);
        private void Folder_RCSortingChanged(object sender, EventArgs e)
            => FolderRCSortingChanged?.Invoke(this, (CompactOrderFolder)sender);
        private void Folder_NativeFilterChanged(object sender, EventArgs e)
            => FolderNativeFilterChanged?.Invoke(this, (CompactOrderFolder)sender);
        private void Folder_CustomContentLoaded(object sender, EventArgs e)
            => FolderCustomContentLoaded?.Invoke(this, (CompactOrderFolder)sender);


        /// <summary>
        /// These handlers receive the generic folder base type as sender and narrow it to
        /// CompactOrderFolder before re-raising the event.
        /// </summary>
        private void Folder_ItemsCountChanged(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemsCountChangedEventArgs args)
            => OrdersCountChanged?.Invoke(this, (CompactOrderFolder)sender, args);
        private void Folder_ItemAdded(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemAddedEventArgs args)
            => OrderAdded?.Invoke(this, (CompactOrderFolder)sender, args);
        private void Folder_ItemReplaced(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemReplacedEventArgs args)
            => OrderReplaced?.Invoke(this, (CompactOrderFolder)sender, args);
        private void Folder_ItemRemoved(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemRemovedEventArgs args)
            => OrderRemoved?.Invoke(this, (CompactOrderFolder)sender, args);
        private void Folder_ItemMoved(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemMovedEventArgs args)
            => OrderMoved?.Invoke(this, (CompactOrderFolder)sender, args);
        private void Folder_NotFoundItemsRemoved(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderNotFoundItemsRemovedEventArgs args)
            => NotFoundOrdersRemoved?.Invoke(this, (CompactOrderFolder)sender, args);

        private void Folder_BrokenContentFound(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderBrokenContentFoundEventArgs args)
            => BrokenContentFound?.Invoke(this, (CompactOrderFolder)sender, args);

        private void Folder_UIItemsCountChanged(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderUIItemsCountChangedEventArgs args)
            => UIOrdersCountChanged?.Invoke(this, (CompactOrderFolder)sender, args);
        private void Folder_UIItemVisibilityChanged(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderUIItemVisibilityChangedEventArgs args)
            => UIOrderVisibilityChanged?.Invoke(this, (CompactOrderFolder)sender, args);


        /// <summary>
        /// Relative ranges go back N days from the current local time and truncate to midnight. For
        /// example, a call at 15:40 with LastDay gives midnight at the start of the previous day. A
        /// null customStart under Custom yields null, and an unlisted enum value throws.
        /// </summary>
        private static DateTime? CalculateStartPoint(DateRangeType value, DateTime? customStart = null)
        {
            switch (value)
            {
                case DateRangeType.LastDay: return DateTime.Now.AddDays(-1).Date;
                case DateRangeType.Last3Days: return DateTime.Now.AddDays(-3).Date;
                case DateRangeType.Last7Days: return DateTime.Now.AddDays(-7).Date;
                case DateRangeType.Last30Days: return DateTime.Now.AddDays(-30).Date;
                case DateRangeType.Custom: return customStart?.Date;
                default: throw new NotImplementedException("CalculateStartPoint. Unknown date range type.");
            }
        }

        /// <summary>
        /// Relative ranges have no end point. For Custom, the end is midnight of the following day
        /// minus one second, so a customEnd at 09:15 gives 23:59:59 of that same day, and the whole
        /// chosen day is included to one-second resolution.
        /// </summary>
        private static DateTime? CalculateEndPoint(DateRangeType value, DateTime? customEnd = null)
        {
            switch (value)
            {
                case DateRangeType.LastDay:
                case DateRangeType.Last3Days:
                case DateRangeType.Last7Days:
                case DateRangeType.Last30Days:
                    return null;
                case DateRangeType.Custom: return customEnd?.Date.AddDays(1).AddSeconds(-1);
                default: throw new NotImplementedException("CalculateEndPoint. Unknown date range type.");
            }
        }

        /// <summary>
        /// Both points are computed once, so every affected folder gets an identical range. An
        /// unknown range type throws before any folder is touched. Folders with CustomContent keep
        /// their own content and are skipped.
        /// </summary>
        public virtual void SetDateRange(DateRangeType value, DateTime? customStart = null, DateTime? customEnd = null)
        {
            DateTime? start = CalculateStartPoint(value, customStart);
            DateTime? end = CalculateEndPoint(value, customEnd);

            foreach (CompactOrderFolder folder in Folders)
                if (!folder.CustomContent)
                    folder.ApplyDateRange(start, end);
        }

        public virtual void SetDateRange(CompactOrderFolder folder, DateRangeType value, DateTime? customStart = null, DateTime? customEnd = null)
        {
            // The CustomContent check runs before the range is computed, so a custom-content
            // folder returns without error even for an unknown range type.
            if (folder.CustomContent) return;
            DateTime? start = CalculateStartPoint(value, customStart);
            DateTime? end = CalculateEndPoint(value, customEnd);

            folder.ApplyDateRange(start, end);
        }


        /// <summary>
        /// Only folders that both lack custom content and opt into CommonSorting take the shared
        /// sort. The sort is applied through each folder's RC filter.
        /// </summary>
        public void ApplySorting(string sortMemberPath, bool isDescendingDirection)
        {
            foreach (CompactOrderFolder folder in Folders)
                if (!folder.CustomContent && folder.CommonSorting)
                    folder.Filter.RC.ApplySorting(sortMemberPath, isDescendingDirection);
        }

        /// <summary>
        /// Unlike ApplySorting, this ignores CommonSorting, so it also clears the RC sorting on
        /// non-custom folders that never received the common sort.
        /// </summary>
        public void RemoveSorting()
        {
            foreach (CompactOrderFolder folder in Folders)
                if (!folder.CustomContent)
                    folder.Filter.RC.RemoveSorting();
        }

        /// <summary>
        /// Each call builds new folder instances. Reset relies on the count of this list, and the
        /// typed accessors rely on each of their types appearing in it.
        /// </summary>
        public virtual ObservableCollection<CompactOrderFolder> GenerateDefaultFolders() => new ObservableCollection<CompactOrderFolder>
        {
            new InboxFolderViewModel(),
            new ShippingGenieFolderViewModel(),
            new ShippedFolderViewModel(),
            new AllOrdersFolderViewModel(),
            new LastImportedFolderViewModel(),
        };

        /// <summary>
        /// With 5 defaults and 2 extra folders (7 in total), the inserts raise the count to 12, and
        /// then the 7 old entries after index 5 are removed. Each Insert and Remove raises
        /// CollectionChanged, which subscribes the new folders and unsubscribes the old ones.
        /// Inserting before removing means the collection always holds one folder of each default
        /// type, and First picks the new ones from the front.
        /// </summary>
        public virtual void Reset()
        {
            var defaultFolders = GenerateDefaultFolders().ToList();
            for (int i = 0; i < defaultFolders.Count; i++)
                Folders.Insert(i, defaultFolders[i]);

            // ToList takes a snapshot first, because removing from Folders while enumerating Skip
            // over it would throw InvalidOperationException.
            Folders.Skip(defaultFolders.Count).ToList().ForEach(folder => Folders.Remove(folder));
        }
    }
}
