/*
 * Tracks which rows of the current order folder are selected, holding the selection both as UI
 * indexes and as the ids of the selected unlocked orders. When UIIndexes changes, each index is
 * resolved through CurrentFolder and the order's id is cached or dropped. The folder's add, move,
 * remove, replace and visibility events shift or restore the indexes, using the cached ids to
 * reselect orders that come back. Setting CurrentFolder moves the subscriptions to the new folder
 * and clears the selection.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ReadyShipper.Model.Filters;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Folders.Events;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Controllers {
	public class SelectionController : PropertyNotifier {
		private CompactOrderFolder _currentFolder;

		public virtual CompactOrderFolder CurrentFolder {
			get { return _currentFolder; }

			set {
				if (_currentFolder == value) {
					return;
				}

				// The old folder is detached first and the new one is subscribed only after
				// OnPropertyChanged, so Clear, run through SelectionController_PropertyChanged,
				// finishes before events of the new folder reach the selection.
				UnsubscribeEvents(_currentFolder);
				_currentFolder = value;
				OnPropertyChanged("CurrentFolder");
				SubscribeEvents(_currentFolder);
			}
		}

		public int Count
		{
			get { return UIIndexes.Count; }
		}

		public event NotifyCollectionChangedEventHandler Changed;

		/// <summary>
		/// Ids of selected orders, kept so that an order which leaves and later comes back is
		/// selected again.
		/// </summary>
		private readonly ConcurrentHashSet<long> _cachedIds;

		public ConcurrentBulkObservableCollection<int> UIIndexes { get; private set; }

		public SelectionController() {
			UIIndexes = new ConcurrentBulkObservableCollection<int>();
			_cachedIds = new ConcurrentHashSet<long>();
			UIIndexes.CollectionChanged += UIIndexes_CollectionChanged;

			PropertyChanged += SelectionController_PropertyChanged;
		}

		private void UIIndexes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			foreach (var newItem in e.NewItems ?? new List<int>()) {
				// CurrentFolder must be set whenever UIIndexes changes, since each UI index is
				// mapped to a content index and then to its order; a locked order keeps its index
				// selected, but its id is not cached.
				var item = CurrentFolder.GetContent(CurrentFolder.GetContentIndexByUIIndex((int)newItem));
				if (item != null && !item.IsLocked) {
					_cachedIds.Add(item.Id);
				}
			}

			foreach (var oldItem in e.OldItems ?? new List<int>()) {
				var item = CurrentFolder.GetContent(CurrentFolder.GetContentIndexByUIIndex((int)oldItem));
				if (item != null) {
					_cachedIds.Remove(item.Id);
				}
			}

			if (Changed != null) {
				Changed(this, e);
			}
		}

		private void SelectionController_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "CurrentFolder") {
				return;
			}

			Clear();
		}

		private void Folder_ItemRemoved(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemRemovedEventArgs args) {
			UIIndexes.Remove(args.UIIndex);
		}

		private void Folder_ItemMoved(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemMovedEventArgs args) {
			if (UIIndexes.Contains(args.OldUIIndex)) {
				UIIndexes.ReplaceUnique(args.OldUIIndex, args.NewUIIndex);
			}
		}

		/// <summary>
		/// Example: order 7 was selected, dropped out and is added again at content index 3, so the
		/// UI index for 3 is selected again; a new id landing on an already selected UI index is
		/// cached instead.
		/// </summary>
		private void Folder_ItemAdded(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemAddedEventArgs args) {
			// Selected index is saved to load selection
			if (_cachedIds.Contains(args.Id)) {
				UIIndexes.AddUnique(sender.GetUIIndexByContentIndex(args.Index));
				return;
			}

			// Id is saved if we can already see added item
			if (UIIndexes.Contains(sender.GetUIIndexByContentIndex(args.Index))) {
				_cachedIds.Add(args.Id);
				return;
			}
		}

		private void Folder_UIItemVisibilityChanged(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderUIItemVisibilityChangedEventArgs args) {
			// A hidden item loses its selected index; when it is shown again, it is reselected
			// only if its id is still cached.
			if (args.State != true) {
				UIIndexes.Remove(args.OldUIIndex);
				return;
			}

			if (args.State == true && _cachedIds.Contains(args.Id)) {
				UIIndexes.AddUnique(sender.GetUIIndexByContentIndex(args.Index));
			}

			return;
		}

		private void Folder_UIItemMoved(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderUIItemMovedEventArgs args) {
			if (UIIndexes.Contains(args.OldUIIndex)) {
				UIIndexes.ReplaceUnique(args.OldUIIndex, args.NewUIIndex);
			}
		}

		private void Folder_ItemReplaced(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemReplacedEventArgs args) {
			// The slot's selection follows the incoming order: it is selected if the new id is
			// cached and deselected otherwise.
			int index = sender.GetUIIndexByContentIndex(args.Index);

			if (!_cachedIds.Contains(args.NewId)) {
				UIIndexes.Remove(index);
				return;
			}

			if (_cachedIds.Contains(args.NewId)) {
				UIIndexes.AddUnique(index);
				return;
			}

			if (UIIndexes.Contains(index)) {
				_cachedIds.Add(args.NewId);
			}
		}

		protected void SubscribeEvents(CompactOrderFolder folder) {
			if (folder == null) {
				return;
			}

			// Unsubscribing first keeps handlers from being attached twice to the same folder.
			UnsubscribeEvents(folder);

			folder.ItemAdded += Folder_ItemAdded;
			folder.ItemMoved += Folder_ItemMoved;
			folder.ItemRemoved += Folder_ItemRemoved;
			folder.ItemReplaced += Folder_ItemReplaced;

			folder.UIItemVisibilityChanged += Folder_UIItemVisibilityChanged;
			folder.UIItemMoved += Folder_UIItemMoved;
		}

		protected void UnsubscribeEvents(CompactOrderFolder folder) {
			if (folder == null) {
				return;
			}

			folder.ItemAdded -= Folder_ItemAdded;
			folder.ItemMoved -= Folder_ItemMoved;
			folder.ItemRemoved -= Folder_ItemRemoved;
			folder.ItemReplaced -= Folder_ItemReplaced;
			folder.UIItemVisibilityChanged -= Folder_UIItemVisibilityChanged;
			folder.UIItemMoved -= Folder_UIItemMoved;
		}

		public bool Any() {
			return UIIndexes.Any();
		}

		public void CleanUp() {
			// Cleaning up cached selected items outside of the visibility area
			var loadedIds = CurrentFolder.GetLoadedContent().Select(item => item.Id).ToList();
			// Only ids of orders loaded in CurrentFolder stay cached; for example, with ids 4 and
			// 9 cached and only 4 loaded, 9 is dropped.
			foreach (long id in _cachedIds.ToImmutableList().Where(id => !loadedIds.Contains(id))) {
				_cachedIds.Remove(id);
			}
		}

		public virtual void Clear() {
			_cachedIds.Clear();
			UIIndexes.Clear();
		}

		public virtual void Reset(CompactOrderFolder folder) {
			_cachedIds.Clear();
			// The selection is emptied before the folder is set, so it ends up empty even when
			// folder equals CurrentFolder and the setter returns without calling Clear.
			UIIndexes.RemoveAll(true);
			CurrentFolder = folder;
		}
	}
}
