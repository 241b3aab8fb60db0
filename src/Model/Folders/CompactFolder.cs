/*
 * Keeps a sparse, index-addressed view of a folder's rows for a virtualized list. _data maps
 * content slots 0..ItemsCount-1 to loaded CompactFolderItem entries, and a slot with no entry is
 * simply not loaded yet. SetItemsCount and SetItems size the folder, capped at
 * MaxAllowedItemsCount; PutItem fills slots page by page; InsertItem, RemoveRange and
 * ChangeUIVisibility shift slots and raise add, replace, remove, move and UI events. A second
 * numbering, the UI index, skips loaded slots that are not visible. Each change of ItemsCount runs
 * through the object's own PropertyChanged handler, which marks slots dirty, recomputes
 * UIItemsCount and stamps the load time; GetPages and GetDirtyPages then report which pages still
 * need loading.
 */
namespace ReadyShipper.Model.Folders
{
    using ReadyShipper.Model.Filters;
    using ReadyShipper.Model.Folders.Events;
    using ReadyShipper.Utils;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Client side logical representation of folder object optimized for UI items virtualization.
    /// </summary>
    public abstract class CompactFolder<T, NativeFilterT, RCFilterT> : FolderWithFilter<T, NativeFilterT, RCFilterT>, ICompactFolder<T>
           where NativeFilterT : NativeFilter<T>, new()
           where RCFilterT : ReadyCloudFilter, new()
    {
        /// <summary>
        /// Keyed by content index. A missing key is an unloaded slot, so the dictionary may hold
        /// fewer entries than ItemsCount.
        /// </summary>
        private readonly ConcurrentDictionary<int, CompactFolderItem> _data = new ConcurrentDictionary<int, CompactFolderItem>();
        /// <summary>
        /// Only SetItems and SetItemsCount take this lock. Recursion is allowed because SetItems
        /// holds the write lock while calling SetItemsCount, which enters it again on the same
        /// thread.
        /// </summary>
        private readonly ReaderWriterLockSlim _locker;
        /// <summary>
        /// Base age for IsUpToDate: 30 seconds when active, ten times that (300 seconds) otherwise.
        /// </summary>
        protected readonly byte _upToDateAgeInSeconds = 30;
        /// <summary>
        /// Null means the folder has not been sized yet; IsInitialized, the index conversions and
        /// the GetContent and GetPages overloads all test for this.
        /// </summary>
        private int? _itemsCount;
        private int _maximumItemsPerPage = 50;
        private int? _uiItemsCount;

        private DateTime? _lastFolderSizeLoadedAt;
        private DateTime? _lastLoadedAt;
        /// <summary>
        /// Count as reported before capping. ItemsCountIndication and IsOverflowed read this one,
        /// while ItemsCount holds the capped value.
        /// </summary>
        private int? _realItemsCount;

        public CompactFolder()
        {
            _locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            // The folder listens to its own notifications so that every path that changes
            // ItemsCount or UIItemsCount reaches FolderViewModel_PropertyChanged.
            PropertyChanged += FolderViewModel_PropertyChanged;
        }

        /// <summary>
        /// Upper bound on ItemsCount; SetItemsCount clamps to it, and a larger reported count only
        /// shows through RealItemsCount.
        /// </summary>
        protected virtual int MaxAllowedItemsCount => 10000;

        public virtual int MaximumItemsPerPage
        {
            get => _maximumItemsPerPage;
            // PagesCount depends on the page size, so both are announced.
            protected set
            {
                if (_maximumItemsPerPage == value)
                {
                    return;
                }

                _maximumItemsPerPage = value;
                OnPropertyChanged(nameof(PagesCount));
                OnPropertyChanged(nameof(MaximumItemsPerPage));
            }
        }

        public virtual int? ItemsCount
        {
            get => _itemsCount;
            // Dependent properties are announced first and ItemsCount itself last; that final
            // notification triggers the dirty marking, UI count refresh and ItemsCountChanged
            // event in FolderViewModel_PropertyChanged.
            private set
            {
                if (_itemsCount == value)
                {
                    return;
                }

                _itemsCount = value;
                OnPropertyChanged(nameof(PagesCount));
                OnPropertyChanged(nameof(IsInitialized));
                OnPropertyChanged(nameof(ShowIndication));
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(ItemsCount));
            }
        }

        public int? UIItemsCount
        {
            get => _uiItemsCount;
            set
            {
                if (_uiItemsCount == value)
                {
                    return;
                }

                _uiItemsCount = value;
                OnPropertyChanged(nameof(UIItemsCount));
            }
        }

        /// <summary>
        /// Ceiling division: 101 items at 50 per page gives (101 + 49) / 50 = 3 pages. An unsized
        /// folder gives 0.
        /// </summary>
        public int PagesCount => (ItemsCount.GetValueOrDefault() + MaximumItemsPerPage - 1) / MaximumItemsPerPage;

        public bool IsInitialized => ItemsCount.HasValue;

        /// <summary>
        /// False while ItemsCount is null, so an unsized folder is neither initialized nor empty.
        /// </summary>
        public bool IsEmpty => ItemsCount == 0;

        public DateTime? LastFolderSizeLoadedAt
        {
            get => _lastFolderSizeLoadedAt;
            private set
            {
                if (_lastFolderSizeLoadedAt == value)
                {
                    return;
                }

                _lastFolderSizeLoadedAt = value;
                OnPropertyChanged(nameof(LastFolderSizeLoadedAt));
            }
        }

        public DateTime? LastLoadedAt
        {
            get => _lastLoadedAt;
            set
            {
                if (_lastLoadedAt == value)
                {
                    return;
                }

                _lastLoadedAt = value;
                OnPropertyChanged(nameof(LastLoadedAt));
            }
        }

        /// <summary>
        /// Shows the uncapped count, so a folder capped at 10000 slots can still display 12000.
        /// </summary>
        public virtual string ItemsCountIndication => $"{RealItemsCount}";

        public virtual bool ShowIndication => IsInitialized;

        public int? RealItemsCount
        {
            get => _realItemsCount;
            private set
            {
                if (_realItemsCount == value)
                {
                    return;
                }

                _realItemsCount = value;
                OnPropertyChanged(nameof(ItemsCountIndication));
                OnPropertyChanged(nameof(IsOverflowed));
                OnPropertyChanged(nameof(RealItemsCount));
            }
        }

        /// <summary>
        /// A null RealItemsCount compares as false.
        /// </summary>
        public bool IsOverflowed => RealItemsCount > MaxAllowedItemsCount;

        public event FolderItemsCountChangedEventHandler<T, NativeFilterT, RCFilterT>
            ItemsCountChanged;

        public event FolderItemAddedEventHandler<T, NativeFilterT, RCFilterT>
            ItemAdded;

        public event FolderItemReplacedEventHandler<T, NativeFilterT, RCFilterT>
            ItemReplaced;

        public event FolderItemRemovedEventHandler<T, NativeFilterT, RCFilterT>
            ItemRemoved;

        public event FolderItemMovedEventHandler<T, NativeFilterT, RCFilterT>
            ItemMoved;

        public event FolderItemPropertyChangedEventHandler<T, NativeFilterT, RCFilterT>
            ItemPropertyChanged;

        public event FolderNotFoundItemsRemovedEventHandler<T, NativeFilterT, RCFilterT>
            NotFoundItemsRemoved;

        public event FolderBrokenContentFoundEventHandler<T, NativeFilterT, RCFilterT>
            BrokenContentFound;

        public event FolderUIItemsCountChangedEventHandler<T, NativeFilterT, RCFilterT>
            UIItemsCountChanged;

        public event FolderUIItemVisibilityChangedEventHandler<T, NativeFilterT, RCFilterT>
            UIItemVisibilityChanged;

        public event FolderUIItemMovedEventHandler<T, NativeFilterT, RCFilterT>
            UIItemMoved;

        private void FolderViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ItemsCount))
            {
                // Slots are flagged for reload after a resize unless the folder holds custom
                // content.
                if (!CustomContent)
                {
                    MarkContentAsDirty();
                }

                // Runs after ItemsCount is already set, so the hidden-row count uses the new slot
                // range.
                RefreshMatchedItemsCount();
                ItemsCountChanged?.Invoke(this, new FolderItemsCountChangedEventArgs(ItemsCount.GetValueOrDefault(), PagesCount));
                // A size report counts as a fresh load for IsUpToDate.
                LastFolderSizeLoadedAt = DateTime.Now;
            }
            else if (e.PropertyName == nameof(UIItemsCount))
            {
                UIItemsCountChanged?.Invoke(this, new FolderUIItemsCountChangedEventArgs(UIItemsCount.GetValueOrDefault()));
            }
        }

        private void CompactFolderItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change of IsMatched can change which rows are shown, so the indication and
            // UIItemsCount are refreshed.
            if (e.PropertyName == nameof(CompactFolderItem.IsMatched))
            {
                OnPropertyChanged(nameof(ShowIndication));
                OnPropertyChanged(nameof(ItemsCountIndication));

                RefreshMatchedItemsCount();
            }

            var item = (CompactFolderItem)sender;
            // The slot is found by Id, taking the first match in dictionary enumeration order.
            // When no slot holds the id, the index passed on is 0.
            RaiseItemPropertyChangedEvent(GetContentIndex(item.Id).GetValueOrDefault(), item.Id, e.PropertyName);
        }

        public void SetItemsCount(int? value)
        {
            // RealItemsCount keeps the raw value; ItemsCount gets it capped. For example, 12000
            // with the 10000 cap sets RealItemsCount to 12000 and ItemsCount to 10000, and
            // IsOverflowed becomes true.
            RealItemsCount = value;
            value = value.HasValue ? Math.Min(value.Value, MaxAllowedItemsCount) : value;
            // An unchanged size only refreshes the load time; no lock is taken.
            if (ItemsCount == value)
            {
                LastFolderSizeLoadedAt = DateTime.Now;
                return;
            }

            _locker.EnterWriteLock();
            try
            {
                // Checked again under the lock, since another caller may have set the same size
                // between the first check and lock entry.
                if (ItemsCount == value)
                {
                    return;
                }

                // Shrinking from 120 to 100 gives startIndex 100 and length 20, so slots 100..119
                // are dropped. Growing gives length 0 and removes nothing. Setting null gives
                // startIndex 0 and length equal to the old count, clearing every slot.
                var startIndex = Math.Min(value.GetValueOrDefault(), ItemsCount.GetValueOrDefault());
                var length = Math.Max(0, ItemsCount.GetValueOrDefault() - value.GetValueOrDefault());
                // Read before ItemsCount changes, while slot startIndex is still in range.
                var startUiIndex = GetUIIndexByContentIndex(startIndex);

                var itemsToRemove = Enumerable.Range(startIndex, length)
                                     .Select(
                                          index =>
                                          {
                                              _data.TryGetValue(index, out var item);

                                              // The first slot keeps startUiIndex. Each later slot
                                              // that is visible or unloaded advances it by one,
                                              // and a hidden slot does not. ToList forces this in
                                              // ascending order before the descending sort.
                                              if (startIndex != index)
                                              {
                                                  if (item?.IsVisible ?? true)
                                                  {
                                                      startUiIndex++;
                                                  }
                                              }

                                              return new
                                              {
                                                  Index = index,
                                                  OldUIIndex = startUiIndex,
                                                  Item = item
                                              };
                                          })
                                     .OrderByDescending(p => p.Index)
                                     .ToList();

                // The count shrinks before the slots are dropped, so the change handler's refresh
                // already counts only the remaining slots.
                ItemsCount = value;

                // Removal runs from the highest index down, so listeners receive removals from the
                // end of the list first.
                itemsToRemove.ForEach(
                    p =>
                    {
                        if (p.Item != null)
                        {
                            // The item is unhooked so that later changes to a detached item no
                            // longer raise folder events.
                            p.Item.PropertyChanged -= CompactFolderItem_PropertyChanged;
                        }

                        _data.TryRemove(p.Index, out _);

                        RaiseItemRemovedEvent(p.Index, p.OldUIIndex, p.Item?.Id);
                    });
            }
            finally
            {
                _locker.ExitWriteLock();
            }
        }

        /// <summary>
        ///     Reset by object's state and update items count and data items collection.
        /// </summary>
        /// <param name="fullCount">New value of ItemsCount property.</param>
        /// <param name="setItemsAction">Action which to generate native and database queries, alter items vie PutItem method.</param>
        public void SetItems(int fullCount, Action<ICompactFolder<T>> setItemsAction)
        {
            // The resize and the fill run under one write lock, so a concurrent SetItems or
            // SetItemsCount call waits until setItemsAction returns.
            _locker.EnterWriteLock();
            try
            {
                SetItemsCount(fullCount);
                setItemsAction?.Invoke(this);
            }
            finally
            {
                _locker.ExitWriteLock();
            }
        }

        public override void MarkContentAsDirty()
        {
            // Only loaded slots can carry the flag; unloaded slots are treated as needing a load
            // anyway.
            foreach (var p in _data)
            {
                p.Value.IsDirty = true;
            }
        }

        public virtual void MarkUIContentAsDirty(int firstUIIndex, int lastUIIndex)
        {
            // UI indexes are converted first. A UI index past the visible rows maps to -1, which
            // stands for the end of the slots here.
            var firstIndex = GetContentIndexByUIIndex(firstUIIndex);
            var lastIndex = GetContentIndexByUIIndex(lastUIIndex);
            // When both ends map to -1 the range is int.MaxValue..int.MaxValue and nothing is
            // marked. When only the last end maps to -1, everything from the first slot to the end
            // is marked.
            MarkContentAsDirty(firstIndex < 0 ? int.MaxValue : firstIndex, lastIndex < 0 ? int.MaxValue : lastIndex);
        }

        public void MarkContentAsDirty(int fisrtIndex, int lastIndex)
        {
            // Both bounds are inclusive.
            foreach (var p in _data.Where(p => p.Key >= fisrtIndex && p.Key <= lastIndex))
            {
                p.Value.IsDirty = true;
            }
        }

        protected virtual void RaiseItemAddedEvent(int contentIndex, long id)
        {
            ItemAdded?.Invoke(this, new FolderItemAddedEventArgs(contentIndex, id));
        }

        protected virtual void RaiseItemReplacedEvent(int contentIndex, long oldId, long newId)
        {
            ItemReplaced?.Invoke(this, new FolderItemReplacedEventArgs(contentIndex, oldId, newId));
        }

        protected virtual void RaiseItemRemovedEvent(int index, int uiIndex, long? id)
        {
            ItemRemoved?.Invoke(this, new FolderItemRemovedEventArgs(index, uiIndex, id));
        }

        protected virtual void RaiseItemMovedEvent(long id, int oldIndex, int oldUIIndex, int newIndex, int newUIIndex)
        {
            ItemMoved?.Invoke(this, new FolderItemMovedEventArgs(id, oldIndex, oldUIIndex, newIndex, newUIIndex));
        }

        protected virtual void RaiseItemPropertyChangedEvent(int index, long id, string propertName)
        {
            ItemPropertyChanged?.Invoke(this, new FolderItemPropertyChangedEventArgs(index, id, propertName));
        }

        protected virtual void RaiseNotFoundItemsRemovedEvent(List<long> ids)
        {
            NotFoundItemsRemoved?.Invoke(this, new FolderNotFoundItemsRemovedEventArgs(ids));
        }

        protected virtual void RaiseBrokenContentFoundEvent(string reason)
        {
            BrokenContentFound?.Invoke(this, new FolderBrokenContentFoundEventArgs(reason));
        }

        protected virtual void RaiseUIItemVisibilityChangedEvent(int index, int oldUIIndex, long id, bool? state)
        {
            UIItemVisibilityChanged?.Invoke(this, new FolderUIItemVisibilityChangedEventArgs(index, oldUIIndex, id, state));
        }

        protected virtual void RaiseUIItemMovedEvent(int index, int oldUIIndex, long id, int newUIIndex)
        {
            UIItemMoved?.Invoke(this, new FolderUIItemMovedEventArgs(index, oldUIIndex, id, newUIIndex));
        }

        protected void RefreshMatchedItemsCount()
        {
            // Only loaded slots that are not visible are subtracted; an unloaded slot counts as
            // shown. An unsized folder yields null.
            UIItemsCount = ItemsCount - GetContent().Where(p => !p?.IsVisible ?? false).Count();
        }

        public override void Reset()
        {
            // Removes every slot through SetItemsCount and returns the folder to the uninitialized
            // state.
            SetItemsCount(null);
            LastFolderSizeLoadedAt = null;
        }

        public virtual int? GetContentIndex(long id)
        {
            var item = _data.Where(p => p.Value.Id == id).FirstOrDefault();

            // A stored pair always has a non-null item, so only the default pair (key 0, null
            // value) means no slot matched. This still separates a real match at slot 0 from no
            // match.
            return item.Equals(default(KeyValuePair<int, CompactFolderItem>)) ? null : (int?)item.Key;
        }

        public int? GetUIIndex(long id)
        {
            var index = GetContentIndex(id);
            // An unknown id becomes -1, which the conversion returns as -1.
            return GetUIIndexByContentIndex(index.GetValueOrDefault(-1));
        }

        /// <summary>
        ///     Get all folder content (there can be null indexes).
        /// </summary>
        public IEnumerable<CompactFolderItem> GetContent()
        {
            // An empty folder asks for 0..-1, which yields an empty sequence.
            return GetContent(0, ItemsCount.GetValueOrDefault() - 1);
        }

        /// <summary>
        ///     Get one item.
        /// </summary>
        public CompactFolderItem GetContent(int index)
        {
            // Returns null for an unloaded slot rather than throwing.
            return !_data.ContainsKey(index) ? null : _data[index];
        }

        /// <summary>
        ///     Get items in range (there can be null indexes).
        /// </summary>
        public IEnumerable<CompactFolderItem> GetContent(int startIndex, int endIndex)
        {
            // Empty when unsized or when both ends fall on the same side outside 0..ItemsCount-1.
            if (!ItemsCount.HasValue || startIndex < 0 && endIndex < 0 || startIndex >= ItemsCount && endIndex >= ItemsCount)
            {
                return Enumerable.Empty<CompactFolderItem>();
            }

            // Clamped: with 120 slots, (-5, 200) becomes 0..119. After clamping, the start must
            // not exceed the end, or Enumerable.Range throws for the negative count.
            startIndex = Math.Max(0, startIndex);
            endIndex = Math.Min(ItemsCount.GetValueOrDefault() - 1, endIndex);
            // Evaluated lazily, so slots are read when the caller enumerates, not at the call.
            return Enumerable.Range(startIndex, endIndex - startIndex + 1)
                .Select(
                    index =>
                    {
                        if (!_data.ContainsKey(index))
                        {
                            return null;
                        }

                        return _data[index];
                    });
        }

        /// <summary>
        ///     Get items on indexes (there can be null indexes).
        /// </summary>
        public IEnumerable<CompactFolderItem> GetContent(List<int> indexes)
        {
            if (!ItemsCount.HasValue || !(indexes?.Any() ?? false))
            {
                return Enumerable.Empty<CompactFolderItem>();
            }

            // Walks every slot and keeps the listed ones, so the result is in ascending order,
            // with duplicates and out-of-range indexes dropped.
            return Enumerable.Range(0, ItemsCount.Value)
                .Where(index => indexes.Contains(index))
                .Select(
                    index =>
                    {
                        if (!_data.ContainsKey(index))
                        {
                            return null;
                        }

                        return _data[index];
                    });
        }

        /// <summary>
        ///     Get all loaded from the server items.
        /// </summary>
        public IEnumerable<CompactFolderItem> GetLoadedContent()
        {
            return GetContent().Where(p => p != null);
        }

        /// <summary>
        ///     Get all loaded from the server items in range.
        /// </summary>
        public IEnumerable<CompactFolderItem> GetLoadedContent(int startIndex, int endIndex)
        {
            return GetContent(startIndex, endIndex).Where(p => p != null);
        }

        /// <summary>
        ///     Get all loaded from the server items on indexes.
        /// </summary>
        public IEnumerable<CompactFolderItem> GetLoadedContent(List<int> indexes)
        {
            return GetContent(indexes).Where(p => p != null);
        }

        /// <summary>
        ///     Get pages.
        /// </summary>
        public IEnumerable<int> GetPages(bool isDirty)
        {
            return GetPages(0, ItemsCount.GetValueOrDefault() - 1, isDirty);
        }

        /// <summary>
        ///     Get pages in range.
        /// </summary>
        public IEnumerable<int> GetPages(int startIndex, int endIndex, bool isDirty)
        {
            // Unsized or out-of-range requests return page 0, so a caller always has a first page
            // to load.
            if (!ItemsCount.HasValue || startIndex < 0 && endIndex < 0 || startIndex >= ItemsCount && endIndex >= ItemsCount)
            {
                return new List<int>
                {
                    0
                };
            }

            startIndex = Math.Max(0, startIndex);
            endIndex = Math.Min(ItemsCount.GetValueOrDefault() - 1, endIndex);
            var indexes = Enumerable.Range(startIndex, endIndex - startIndex + 1)
                .ToList();

            return GetPages(indexes, isDirty);
        }

        /// <summary>
        ///     Get pages on indexes.
        /// </summary>
        public IEnumerable<int> GetPages(List<int> indexes, bool isDirty)
        {
            if (!ItemsCount.HasValue || !(indexes?.Any() ?? false))
            {
                return new List<int>
                {
                    0
                };
            }

            // With isDirty true, a page is kept when any selected slot in it is unloaded or dirty.
            // With 50 per page, slots 0..49 loaded clean and slot 60 unloaded give only page 1. If
            // every slot is clean the result is empty, not page 0.
            return Enumerable.Range(0, ItemsCount.Value)
                .Where(index => indexes.Contains(index))
                .Where(
                    index => !_data.ContainsKey(index) || !isDirty || _data[index].IsDirty)
                .Select(index => ToPageIndex(index))
                .Distinct();
        }

        /// <summary>
        ///     Get only dirty pages.
        /// </summary>
        public IEnumerable<int> GetDirtyPages()
        {
            return GetDirtyPages(0, ItemsCount.GetValueOrDefault() - 1);
        }

        /// <summary>
        ///     Get only dirty pages in range.
        /// </summary>
        public IEnumerable<int> GetDirtyPages(int startIndex, int endIndex)
        {
            return GetPages(startIndex, endIndex, true);
        }

        /// <summary>
        ///     Get only dirty pages on indexes.
        /// </summary>
        public IEnumerable<int> GetDirtyPages(List<int> indexes)
        {
            return GetPages(indexes, true);
        }

        public int ToPageIndex(int contentIndex)
        {
            // Content 103 at 50 per page is page 2.
            return contentIndex / MaximumItemsPerPage;
        }

        public int ToContentIndex(int pageIndex, int rowIndex)
        {
            // Page 2, row 3 at 50 per page is content 103.
            return pageIndex * MaximumItemsPerPage + rowIndex;
        }

        public bool IsFilled()
        {
            // False while unsized, since a count never equals null.
            return _data.Count == ItemsCount;
        }

        public bool IsFilled(int startIndex, int endIndex)
        {
            // True for a range that resolves to no slots.
            return GetContent(startIndex, endIndex).All(p => p != null);
        }

        public bool IsFilled(List<int> indexes)
        {
            return GetContent(indexes).All(p => p != null);
        }

        public int GetPageSize(int pageIndex)
        {
            // The last page can be shorter: with 120 slots, page 2 holds min(50, 120 - 100) = 20.
            return Math.Min(MaximumItemsPerPage, ItemsCount.GetValueOrDefault() - pageIndex * MaximumItemsPerPage);
        }

        /// <summary>
        ///     Put item into slot in collection.
        /// </summary>
        public void PutItem(int pageIndex, int rowIndex, long id)
        {
            // The page must be within PagesCount and the row within that page's actual size,
            // before the pair is turned into a content index.
            ValidationHelper.CheckInRange(pageIndex, 0, PagesCount - 1, nameof(PutItem));
            ValidationHelper.CheckInRange(rowIndex, 0, GetPageSize(pageIndex) - 1, nameof(PutItem));

            PutItem(ToContentIndex(pageIndex, rowIndex), id);
        }

        public void PutLockedItem(int pageIndex, int rowIndex)
        {
            PutItem(pageIndex, rowIndex, CompactFolderItem.LOCKED_ITEM_ID);
            // A placed locked slot can change the hidden-row count, so UIItemsCount is recomputed.
            RefreshMatchedItemsCount();
        }

        /// <summary>
        ///     Put item into slot in collection.
        /// </summary>
        public void PutItem(int contentIndex, long id)
        {
            // Indexes below zero or at or past ItemsCount are ignored.
            if (contentIndex < 0 || contentIndex >= ItemsCount)
            {
                return;
            }

            if (_data.ContainsKey(contentIndex))
            {
                // Same id: the slot was reloaded and confirmed, so only its dirty flag is cleared.
                // Different id: a fresh item replaces it, so any state of the old item is not
                // carried over.
                var origin = _data[contentIndex];
                if (origin.Id != id)
                {
                    _data[contentIndex].PropertyChanged -= CompactFolderItem_PropertyChanged;
                    _data[contentIndex] = new CompactFolderItem(id);
                    _data[contentIndex].PropertyChanged += CompactFolderItem_PropertyChanged;
                    RaiseItemReplacedEvent(contentIndex, origin.Id, id);
                }
                else
                {
                    origin.IsDirty = false;
                }
            }
            else
            {
                // New slot: the item is hooked for property changes and listeners get an add
                // event.
                _data.TryAdd(contentIndex, new CompactFolderItem(id));
                _data[contentIndex].PropertyChanged += CompactFolderItem_PropertyChanged;
                RaiseItemAddedEvent(contentIndex, id);
            }
        }

        public void PutLockedItem(int contentIndex)
        {
            PutItem(contentIndex, CompactFolderItem.LOCKED_ITEM_ID);
            RefreshMatchedItemsCount();
        }

        /// <summary>
        ///     Insert item into slot in collection.
        /// </summary>
        public void InsertItem(int contentIndex, long id)
        {
            // Insertion point must be an existing slot, so a slot cannot be appended at index
            // ItemsCount.
            if (contentIndex < 0 || contentIndex >= ItemsCount)
            {
                return;
            }

            // UI indexes are captured before anything moves, so the move events report old
            // positions.
            var itemsToMove = _data.Where(p => p.Key >= contentIndex)
                .OrderByDescending(p => p.Key)
                .Select(
                    p => new
                    {
                        Index = p.Key,
                        UIIndex = GetUIIndexByContentIndex(p.Key),
                        Item = p.Value
                    })
                .ToList();

            // The count grows before items shift, so slot ItemsCount stays in range for the last
            // moved item. The change handler also marks loaded slots dirty here.
            ItemsCount = ItemsCount + 1;

            // All affected slots are emptied first, then re-added one higher, so no TryAdd targets
            // a key still in use.
            foreach (var p in itemsToMove)
            {
                p.Item.PropertyChanged -= CompactFolderItem_PropertyChanged;
                _data.TryRemove(p.Index, out _);
            }

            foreach (var p in itemsToMove)
            {
                _data.TryAdd(p.Index + 1, p.Item);
                p.Item.PropertyChanged += CompactFolderItem_PropertyChanged;
                // A hidden item stays at UI index -1. Move events arrive from the highest index
                // down.
                RaiseItemMovedEvent(p.Item.Id, p.Index, p.UIIndex, p.Index + 1, p.UIIndex == -1 ? -1 : p.UIIndex + 1);
            }

            _data.TryAdd(contentIndex, new CompactFolderItem(id));
            _data[contentIndex].PropertyChanged += CompactFolderItem_PropertyChanged;
            RaiseItemAddedEvent(contentIndex, id);
        }

        /// <summary>
        ///     Remove item from the slot in collection.
        /// </summary>
        public void RemoveItemById(long id)
        {
            var index = GetContentIndex(id);
            if (index.HasValue)
            {
                RemoveItem(index.Value);
            }
        }

        /// <summary>
        ///     Remove item from the slot in collection.
        /// </summary>
        public void RemoveItem(int index)
        {
            RemoveRange(new List<int> { index });
        }

        /// <summary>
        ///     Remove items from the slots in collection.
        /// </summary>
        public void RemoveRange(List<int> indexes)
        {
            // Out-of-range indexes are discarded and the rest sorted ascending. The indexes must
            // be distinct, because each one becomes a dictionary key below and Dictionary.Add
            // throws on a repeat.
            var indexesQueue = new Queue<int>(
                indexes?.Where(p => p >= 0 && p < ItemsCount)
                    .OrderBy(p => p));
            if (!indexesQueue.Any())
            {
                return;
            }

            // Each removed index maps to a test for the loaded slots that follow it, up to the
            // next removed index; the last one covers everything after it.
            var ranges = new Dictionary<int, Func<int, bool>>();
            var index = indexesQueue.Dequeue();
            while (indexesQueue.Any())
            {
                var currentIndex = index;
                var nextIndex = indexesQueue.Dequeue();
                ranges.Add(index, i => i > currentIndex && i < nextIndex);
                index = nextIndex;
            }

            ranges.Add(index, i => i > index);

            // Loaded slots at removed indexes are dropped from the highest down, so each reported
            // UI index reflects the list before any removal. Unloaded slots raise no event.
            ranges.Keys.Where(key => _data.ContainsKey(key))
                .OrderByDescending(p => p)
                .ToList()
                .ForEach(
                    key =>
                    {
                        if (!_data.TryGetValue(key, out var item))
                        {
                            return;
                        }

                        var uiIndex = GetUIIndexByContentIndex(key);
                        item.PropertyChanged -= CompactFolderItem_PropertyChanged;
                        _data.TryRemove(key, out _);

                        RaiseItemRemovedEvent(key, uiIndex, item.Id);
                    });

            // Each successive gap shifts one further. For removing [2, 5] from 8 slots: slots 3
            // and 4 move by -1 to 2 and 3, slots 6 and 7 by -2 to 4 and 5, and shift ends at -3.
            var shift = -1;
            // Keys were added in ascending order, so earlier gaps are closed before later ones
            // fill the freed slots.
            foreach (var key in ranges.Keys)
            {
                var items = _data.Where(p => ranges[key](p.Key))
                    .Select(
                        p => new
                        {
                            Index = p.Key,
                            UIIndex = GetUIIndexByContentIndex(p.Key),
                            Item = p.Value
                        })
                    .ToList();

                foreach (var p in items)
                {
                    p.Item.PropertyChanged -= CompactFolderItem_PropertyChanged;
                    _data.TryRemove(p.Index, out _);
                }

                foreach (var p in items)
                {
                    _data.TryAdd(p.Index + shift, p.Item);
                    p.Item.PropertyChanged += CompactFolderItem_PropertyChanged;
                    RaiseItemMovedEvent(p.Item.Id, p.Index, p.UIIndex, p.Index + shift, p.UIIndex == -1 ? -1 : p.UIIndex + shift);
                }

                shift--;
            }

            // ItemsCount changes once at the end: 8 + (-3) + 1 = 6 in the example.
            ItemsCount = ItemsCount + shift + 1;

            if (CustomContent)
            {
                RaiseCustomContentLoadedEvent();
            }
        }

        public bool IsUpToDate(bool active = true)
        {
            // Age is measured from the later of the two timestamps, and a missing timestamp counts
            // as now. For example, loaded 20 seconds ago and sized 40 seconds ago is 20 seconds
            // old: up to date when active (limit 30), and also when inactive (limit 300).
            return (DateTime.Now - new DateTime(Math.Max((LastLoadedAt ?? DateTime.Now).Ticks, (LastFolderSizeLoadedAt ?? DateTime.Now).Ticks))).TotalSeconds <= (active ? 1 : 10) * _upToDateAgeInSeconds;
        }

        public int GetMatchedItemsCount()
        {
            // Counts only loaded slots with IsMatched true that are not locked.
            return _data.Where(p => (p.Value.IsMatched ?? false) && !p.Value.IsLocked).Count();
        }

        public int? GetNotLockedItemsCount()
        {
            if (!ItemsCount.HasValue)
            {
                return null;
            }

            // Null when unsized; otherwise the slot count minus loaded locked slots.
            return ItemsCount.Value - _data.Count(p => p.Value.IsLocked);
        }

        public void MarkAsOutOfDate()
        {
            // DateTime.MinValue makes both ages enormous, so IsUpToDate returns false until a new
            // load or size report.
            LastLoadedAt = DateTime.MinValue;
            LastFolderSizeLoadedAt = DateTime.MinValue;
        }

        public virtual bool IsContentMatched(int index)
        {
            return _data.ContainsKey(index) && _data[index].IsMatched == true && !_data[index].IsLocked;
        }

        public int GetContentIndexByUIIndex(int uiIndex)
        {
            if (!IsInitialized)
            {
                return uiIndex;
            }

            // Hidden loaded slots in content order; unloaded slots count as visible.
            var holes = _data.Where(p => !p.Value.IsVisible)
                .OrderBy(p => p.Key)
                .ToList();

            var left = 0;
            var right = 0;
            int diff;
            for (var i = 0; i < holes.Count; i++)
            {
                if (i == 0)
                {
                    // right is the content index of the current hidden slot, and left is the UI
                    // index of the last visible row before it. For the first hidden slot at
                    // content 3, rows 0..2 are visible, so right = 3 and left = 2.
                    right = left = diff = holes[i].Key;
                    left--;
                }
                else
                {
                    // Between two hidden slots diff - 1 visible rows lie, so left advances by that
                    // much and right moves to the next hidden slot.
                    right += diff = holes[i].Key - holes[i - 1].Key;
                    left += diff - 1;
                }

                if (left >= uiIndex)
                {
                    // The row lies before this hidden slot. With a hidden slot at 3, UI 1 gives 3
                    // - (2 - 1) - 1 = 1.
                    return right - (left - uiIndex) - 1;
                }
            }

            // Past the last hidden slot, content and UI indexes advance together. With hidden
            // slots 3 and 4 and UI 4: left = 2, diff = 2, content 6.
            diff = uiIndex - left;
            // A negative UI index, or one that lands past the last slot, maps to -1. With no
            // hidden slots, left and right stay 0, so the UI index maps to itself.
            if (left > uiIndex || right + diff >= ItemsCount)
            {
                return -1;
            }

            return right + diff;
        }

        public int GetUIIndexByContentIndex(int index)
        {
            if (!IsInitialized)
            {
                return index;
            }

            // Out-of-range or hidden slots have no UI index.
            if (index < 0 || index >= ItemsCount || !(GetContent(index)?.IsVisible ?? true))
            {
                return -1;
            }

            // Counts visible or unloaded slots from 0 to the index. With slot 2 hidden, content 4
            // gives 4 visible slots, so UI index 3.
            return GetContent(0, index).Count(p => p?.IsVisible ?? true) - 1;
        }

        public virtual void ChangeUIVisibility(long id, bool? state)
        {
            // Every slot holding the id whose state differs is handled, highest first, so the UI
            // index computed for an earlier slot is not affected by changes further down.
            var nextTargets = _data.Where(
                    p => p.Value.Id == id && p.Value.IsMatched != state)
                .OrderByDescending(p => p.Key)
                .ToList();

            nextTargets.ForEach(
                target =>
                {
                    var targetUIIndex = GetUIIndexByContentIndex(target.Key);
                    // Loaded later slots not marked unmatched and not locked, with UI indexes
                    // taken before the state changes.
                    var itemsToMove = _data.Where(
                            p =>
                                p.Key > target.Key && (p.Value.IsMatched ?? true) && !p.Value.IsLocked)
                        .Select(
                            p => new
                            {
                                Index = p.Key,
                                OldUIIndex = GetUIIndexByContentIndex(p.Key),
                                Item = p.Value
                            })
                        .ToList();

                    var wasVisible = target.Value.IsVisible;
                    // The visibility event carries the UI index the row had before the change.
                    target.Value.IsMatched = state;
                    RaiseUIItemVisibilityChangedEvent(target.Key, targetUIIndex, target.Value.Id, target.Value.IsMatched);

                    // A change between unset and true leaves the row shown, so no row moves.
                    if (target.Value.IsVisible == wasVisible)
                    {
                        return;
                    }

                    // A row that disappears pulls later rows up by one. A row that appears (true
                    // or unset) pushes them down, reported from the far end first.
                    var shift = -1;
                    if (state ?? true)
                    {
                        itemsToMove = itemsToMove.OrderByDescending(p => p.Index)
                            .ToList();
                        shift = 1;
                    }

                    itemsToMove.ForEach(p => RaiseUIItemMovedEvent(p.Index, p.OldUIIndex, p.Item.Id, p.OldUIIndex + shift));
                });
        }

        public void RemoveNotFoundItems()
        {
            // Snapshot taken before removal, so the ids reported afterwards are still available.
            var notFoundItems = _data.Where(p => p.Value.IsNotFound)
                .ToList();

            if (!notFoundItems.Any())
            {
                return;
            }

            // Later slots shift down and ItemsCount shrinks, as in any RemoveRange call.
            RemoveRange(notFoundItems.Select(p => p.Key)
                .ToList());

            RaiseNotFoundItemsRemovedEvent(notFoundItems.Select(p => p.Value.Id)
                .ToList());
        }

        public void MarkContentBroken(string reason)
        {
            // The flag is set before the event, so handlers already see the content marked as
            // broken.
            BrokenContent = true;
            RaiseBrokenContentFoundEvent(reason);
        }
    }
}
