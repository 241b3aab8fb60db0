/*
 * Drives the packagings settings table. Rows come from a CompactPackagingFolder and are reset
 * whenever the folder's total or displayed item count changes. Add and delete go through the
 * packaging controller and then mark the folder content stale. The model also holds the current
 * selection, a lazily built template for new packagings, and a column sort that is applied to the
 * folder filter and written to the settings. At design time it shows three sample rows instead of
 * subscribing to the folder.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ReadyShipper.Builders;
using ReadyShipper.Controllers;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Folders.Events;
using ReadyShipper.Model.Packagings;
using ReadyShipper.ReadyCloud;
using ReadyShipper.ReadyCloud.Packagings;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Tables;

namespace ReadyShipper.ViewModels.Settings.Packagings
{
    public class PackagingsViewModel : PackagingsTableViewModel
    {
        private com.nortetor.cordage.packagings.Packaging _template;
        private PackagingViewModel _selectedPackaging;

        public ObservableCollection<PackagingViewModel> Packagings => Rows;
        public PackagingViewModel SelectedPackaging
        {
            get => _selectedPackaging;
            set
            {
                if (Equals(_selectedPackaging, value))
                    return;
                _selectedPackaging = value;
                OnPropertyChanged();
            }
        }
        public CompactPackagingFolder Folder { get; }
        public override PackagingsTableController Controller { get; }
        protected override ICompactFolder<Packaging> CurrentFolder => Folder;
        /// <summary>
        /// Built on first read and reused for every later AddNewPackagingAsync call on this
        /// instance.
        /// </summary>
        public com.nortetor.cordage.packagings.Packaging PackagingTemplate => _template ?? (_template = GeneratePackagingTemplate());

        /// <summary>
        /// Raised only after a change in the folder's total item count, not in its displayed count.
        /// </summary>
        public event EventHandler FolderSizeChanged;

        public PackagingsViewModel(PackagingsTableController controller, CompactPackagingFolder folder)
        {
            Controller = controller;
            Folder = folder;

            // At design time the sample rows take the place of the folder subscription, so the
            // designer never attaches to the folder's events.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                FillViewModelWithTestData();
                return;
            }

            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            // unsubscribing to avoid possible multiple subscribing
            Folder.ItemsCountChanged -= Folder_ItemsCountChanged;
            Folder.UIItemsCountChanged -= Folder_UIItemsCountChanged;

            Folder.ItemsCountChanged += Folder_ItemsCountChanged;
            Folder.UIItemsCountChanged += Folder_UIItemsCountChanged;
        }

        private void Folder_ItemsCountChanged(CompactFolder<Packaging, NativeFilter<Packaging>, ReadyCloudFilter> sender, FolderItemsCountChangedEventArgs args)
        {
            // When the displayed count is not known yet, the row count falls back to the API's
            // per-page maximum.
            ResetRows(sender.UIItemsCount ?? ReadyCloudApi.MaximumOrdersPerPage, RefuseRowLoading);
            FolderSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Folder_UIItemsCountChanged(CompactFolder<Packaging, NativeFilter<Packaging>, ReadyCloudFilter> sender, FolderUIItemsCountChangedEventArgs args)
        {
            ResetRows(sender.UIItemsCount ?? ReadyCloudApi.MaximumOrdersPerPage, RefuseRowLoading);
        }

        private void FillViewModelWithTestData()
        {
            // These rows wrap no record, so the property sets only raise notifications and store
            // no values.
            Packagings.Add(new PackagingViewModel { Name = "fs box", Length = "12.0 in", Width = "8.0 in", Height = "13.0 in" });
            Packagings.Add(new PackagingViewModel { Name = "ROSE BOX", Length = "6.8 in", Width = "6.8 in", Height = "24.0 in", Weight = "4.0 lbs" });
            Packagings.Add(new PackagingViewModel { Name = "Imported Container #31", Length = "0.3 in", Width = "0.3 in" });
        }
        public void MarkContentAsDirty()
        {
            Folder.MarkContentAsDirty();
            // A zero count is replaced by null, which leaves the count unset rather than zero once
            // the content is marked stale.
            if (Folder.ItemsCount == 0)
                Folder.SetItemsCount(null);
        }
        public void MarkContentAsDirty(int firstUiIndex, int lastUiIndex)
        {
            Folder.MarkUIContentAsDirty(firstUiIndex, lastUiIndex);
            if (Folder.ItemsCount == 0)
                Folder.SetItemsCount(null);
        }
        public void RemoveSynchronizedFlags()
        {
            // Iterates a snapshot of the rows rather than the live collection.
            var packagings = Rows.ToList();
            foreach (var packaging in packagings.Where(p => p.IsSynchronized))
                packaging.IsSynchronized = false;
        }
        public static com.nortetor.cordage.packagings.Packaging GeneratePackagingTemplate()
        {
            // Only the name and the three dimensions are set, each dimension to 12 in; other
            // fields stay as the new object's constructor leaves them.
            var template = new com.nortetor.cordage.packagings.Packaging();
            template.setName(com.nortetor.cordage.util.dbtypes.DBString.of("Packaging Name"));
            template.setLength(com.nortetor.cordage.util.dbtypes.DBLength.of("12 in"));
            template.setHeight(com.nortetor.cordage.util.dbtypes.DBLength.of("12 in"));
            template.setWidth(com.nortetor.cordage.util.dbtypes.DBLength.of("12 in"));

            return template;
        }
        public SearchBuilder<Packaging, int?> CreatePackagingSearchBuilder(long id)
        {
            return new SearchBuilder<Packaging, int?>(Controller, null, Folder, id);
        }
        public async Task DeletePackagingAsync(long packagingId)
        {
            // A packaging still in the buffer is deleted through the updater and the method
            // returns at once. On that path the selection is kept and the content is not marked
            // stale; only the controller path clears the selection and marks the content stale.
            var packagingFromBuffer = PackagingBuffer.Instance.GetPackagingById(packagingId);
            if (packagingFromBuffer != null)
            {
                PackagingUpdater.Instance.DeleteImmediately(packagingFromBuffer);
                return;
            }
            await PackagingController.Instance.DeleteAsync(packagingId);

            SelectedPackaging = null;
            MarkContentAsDirty();
        }
        public async Task<Packaging> AddNewPackagingAsync()
        {
            // On a null result the folder is not marked stale and null is returned to the caller.
            var packaging = await PackagingController.Instance.CreateAsync(PackagingTemplate);
            if (packaging != null)
                MarkContentAsDirty();
            return packaging;
        }
        public void RemoveSorting()
        {
            // Clears the filter's sort and saves a null path with a false direction.
            Folder.Filter.RC.RemoveSorting();
            SaveSorting(null, false);
        }
        public void ApplySorting(string sortMemberPath, bool isDescendingDirection)
        {
            // The sort is applied to the folder filter first and then saved, and each call writes
            // the settings to storage.
            Folder.Filter.RC.ApplySorting(sortMemberPath, isDescendingDirection);
            SaveSorting(sortMemberPath, isDescendingDirection);
        }

        /// <summary>
        /// Kept for the next start, when the packagings folder and the grid header restore it.
        /// </summary>
        private static void SaveSorting(string sortMemberPath, bool isDescendingDirection)
        {
            NativeSettings.Instance.PackagingColumnSortMemberPath = sortMemberPath;
            NativeSettings.Instance.PackagingColumnSortDescendingDirection = isDescendingDirection;
            NativeSettings.Instance.Save();
        }
    }
}
