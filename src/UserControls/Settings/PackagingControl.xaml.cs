/*
 * Shows the packagings of a paged folder in a virtualized grid and keeps the grid current. Folder
 * and view-model events lead to RequestPackagingGridRefreshing, which only schedules the refresh;
 * the subscriber set up in the constructor then commits pending edits and refreshes the grid items
 * on the UI thread. A five-second timer runs while the control is visible and, when the folder is
 * not up to date, marks the visible rows dirty so they load again. Row loading and unloading
 * events tell the view model which UI indices need content. Sorting and search by id are handed to
 * the view model, and search shows the shared progress dialog before scrolling to the found row.
 */
using System;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading.Tasks;
using ReadyShipper.Utils.Subjects;
using ReadyShipper.ViewModels.Settings.Packagings;
using ReadyShipper.Windows.Dialogs.Confirmation;
using ReadyShipper.Windows.Dialogs.Progress;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Constants;
using ReadyShipper.ViewModels.Dialogs.Progress;
using ReadyShipper.Builders;
using ReadyShipper.Model.Packagings;
using ReadyShipper.Model.Folders;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.UserControls.Settings
{
    /// <summary>
    /// Interaction logic for PackagingControl.xaml
    /// </summary>
    public partial class PackagingControl : DockPanel
    {
        private const int GridRefreshingIntervalInSeconds = 5;

        /// <summary>
        /// All refresh requests go through SchedulePerforming on this subject, and the callback
        /// registered in the constructor does the actual grid work, so bursts of events do not each
        /// refresh the grid directly.
        /// </summary>
        private readonly DebounceSubject<byte> _gridRefreshingSubject;

        /// <summary>
        /// Casts DataContext on every access, so a DataContext of another type throws
        /// InvalidCastException, and a null DataContext makes every handler that reads ViewModel
        /// throw NullReferenceException.
        /// </summary>
        public PackagingsViewModel ViewModel => (PackagingsViewModel)DataContext;

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why its handler
        /// goes through the Dispatcher.
        /// </summary>
        private readonly Timer _timer = new Timer(5 * 1000);

        public PackagingControl()
        {
            InitializeComponent();

            _gridRefreshingSubject = new DebounceSubject<byte>(0);
            // The grid work is wrapped in Dispatcher.Invoke so that it runs on the UI thread
            // whatever thread calls the callback; any exception is logged and added to the main
            // window log instead of being rethrown.
            _gridRefreshingSubject.Subscribe(x =>
            {
                try
                {
                    Dispatcher?.Invoke(() =>
                    {
                        // In WPF the first CommitEdit ends a cell edit and the second ends the row
                        // edit; Items.Refresh throws InvalidOperationException while an edit
                        // transaction is still open.
                        PackagingsDataGrid.CommitEdit();
                        PackagingsDataGrid.CommitEdit();
                        PackagingsDataGrid.Items.Refresh();

                        PackagingsDataGrid.UpdateLayoutAndPersistFocus();
                    });
                }
                catch (Exception ex)
                {
                    ex.Log(@"Failed to refresh packaging grid.");
                    MainWindow.AddErrorLogWithDispatcher(
                        $"Failed to refresh packaging grid.\r\n\tReason is {ex.Message}");
                }
            }, 100);

            // The timer stays off until the control becomes visible;
            // PackagingControl_OnIsVisibleChanged switches it on and off.
            _timer.Enabled = false;
            _timer.Elapsed += _timer_Elapsed;
            Loaded += PackagingControl_Loaded;
        }

        #region Event Handlers 

        /// <summary>
        /// Restores the saved sort column from NativeSettings by setting only the column's
        /// SortDirection arrow; it returns when no path is saved or no column has that
        /// SortMemberPath, and it does not call ApplySorting.
        /// </summary>
        private void PackagingControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(NativeSettings.Instance.PackagingColumnSortMemberPath))
                return;

            var targetColumn = PackagingsDataGrid.Columns
                .FirstOrDefault(column => column.SortMemberPath == NativeSettings.Instance.PackagingColumnSortMemberPath);
            if (targetColumn == null)
                return;

            targetColumn.SortMemberPath = NativeSettings.Instance.PackagingColumnSortMemberPath;
            targetColumn.SortDirection = NativeSettings.Instance.PackagingColumnSortDescendingDirection
                ? System.ComponentModel.ListSortDirection.Descending
                : System.ComponentModel.ListSortDirection.Ascending;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Invoke blocks the timer thread until the check on the UI thread finishes.
            Dispatcher.Invoke(UpdateActivePagesIfNeeded);
        }

        private void PackagingControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            SubscribeEvents();
        }

        /// <summary>
        /// Подписка на необходимые события перед отображением списка
        /// </summary>
        private void SubscribeEvents()
        {
            // Removing the handlers first means a second Loaded does not attach each handler
            // twice.
            UnsubscribeEvents();

            ViewModel.FolderSizeChanged += ViewModel_FolderSizeChanged;
            ViewModel.Folder.ItemMoved += Folder_ItemMoved;
            ViewModel.Folder.ItemRemoved += Folder_ItemRemoved;
            ViewModel.Folder.ItemReplaced += Folder_ItemReplaced;
            // A filter change and a sorting change both go to the same handler, because either one
            // changes which packaging sits at each row index.
            ViewModel.Folder.RCFilterChanged += Folder_FolderRCConditionsChanged;
            ViewModel.Folder.RCSortingChanged += Folder_FolderRCConditionsChanged;
            ViewModel.Folder.NotFoundItemsRemoved += Folder_NotFoundItemsRemoved;
        }

        /// <summary>
        /// Отписка от событий
        /// </summary>
        private void UnsubscribeEvents()
        {
            ViewModel.FolderSizeChanged -= ViewModel_FolderSizeChanged;
            ViewModel.Folder.ItemMoved -= Folder_ItemMoved;
            ViewModel.Folder.ItemRemoved -= Folder_ItemRemoved;
            ViewModel.Folder.ItemReplaced -= Folder_ItemReplaced;
            ViewModel.Folder.RCFilterChanged -= Folder_FolderRCConditionsChanged;
            ViewModel.Folder.RCSortingChanged -= Folder_FolderRCConditionsChanged;
            ViewModel.Folder.NotFoundItemsRemoved -= Folder_NotFoundItemsRemoved;
        }

        private void ViewModel_FolderSizeChanged(object sender, EventArgs e)
        {
            RequestPackagingGridRefreshing();
        }

        private void Folder_ItemMoved(CompactFolder<Packaging, Model.Filters.NativeFilter<Packaging>, Model.Filters.ReadyCloudFilter> sender, Model.Folders.Events.FolderItemMovedEventArgs args)
        {
            // RequestPackagingGridRefreshing reads Visibility, a dependency property that needs
            // the UI thread, so folder events are marshalled through the Dispatcher.
            Dispatcher.Invoke(RequestPackagingGridRefreshing);
        }

        private void Folder_ItemRemoved(CompactFolder<Packaging, Model.Filters.NativeFilter<Packaging>, Model.Filters.ReadyCloudFilter> sender, Model.Folders.Events.FolderItemRemovedEventArgs args)
        {
            Dispatcher.Invoke(RequestPackagingGridRefreshing);
        }

        private void Folder_ItemReplaced(CompactFolder<Packaging, Model.Filters.NativeFilter<Packaging>, Model.Filters.ReadyCloudFilter> sender, Model.Folders.Events.FolderItemReplacedEventArgs args)
        {
            Dispatcher.Invoke(RequestPackagingGridRefreshing);
        }

        private void Folder_FolderRCConditionsChanged(object sender, EventArgs e)
        {
            // After a filter or sort change, the selected rows and any pending row loads refer to
            // old positions, so both are dropped before the refresh.
            PackagingsDataGrid.SelectedItems.Clear();
            ViewModel.RefuseRowLoading();
            RequestPackagingGridRefreshing();
        }

        private void Folder_NotFoundItemsRemoved(CompactFolder<Packaging, Model.Filters.NativeFilter<Packaging>, Model.Filters.ReadyCloudFilter> sender, Model.Folders.Events.FolderNotFoundItemsRemovedEventArgs args)
        {
            // Each id the folder dropped because ReadyCloud no longer has it gets one Info entry
            // in the main window log.
            args.Ids.ForEach(id =>
            {
                MainWindow.AddLogWithDispatcher($"Packaging `{id}` not found on ReadyCloud. Skipped.", SeverityLevel.Info);
            });
        }


        /// <summary>
        /// Метод обработки удаления упаковки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            // The row button's DataContext is the packaging of its row, which need not be the
            // selected one. A packaging without a ContentId cannot be deleted, so the click is
            // ignored.
            var btn = (sender as Button);
            var packaging = btn?.DataContext as PackagingViewModel;
            if (btn == null || packaging?.ContentId == null)
                return;

            // The button stays disabled during the confirmation and the delete, and the finally
            // block enables it again after a cancel, a success or an exception.
            btn.IsEnabled = false;
            try
            {
                // When the packaging has no Name, the dialog shows its ContentId instead.
                var dialogResult = new ConfirmationDialog(
                    string.Format(MessageWarnings.PackagingDeleteWarning, (packaging.Name ?? packaging.ContentId.Value.ToString())),
                    @"Delete Packagings", null, @"Delete", @"Cancel").ShowDialog();

                // ShowDialog returns bool?, so both false and null count as cancel.
                if (dialogResult != true)
                    return;

                await ViewModel.DeletePackagingAsync(packaging.ContentId.Value);
                RequestPackagingGridRefreshing();
            }
            finally
            {
                btn.IsEnabled = true;
            }
        }

        private async void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button stops a second add from starting while the first is still
            // running.
            ButtonAdd.IsEnabled = false;
            try
            {
                var packaging = await ViewModel.AddNewPackagingAsync();
                // A null result means no packaging was added, so there is nothing to navigate to.
                if (packaging == null)
                    return;

                // Reading ReadyCloudId.Value throws InvalidOperationException if the new packaging
                // has no ReadyCloudId.
                await SearchAndNavigateTo(packaging.ReadyCloudId.Value);
            }
            finally
            {
                ButtonAdd.IsEnabled = true;
            }
        }

        /// <summary>
        /// Подгрузка элементов при добавлении их в список
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PackagingsDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The grid is virtualized, so this runs for each row it realizes: the row's UI index
            // is queued, and then loading of all queued rows is started.
            ViewModel.RequestRowLoading(e.Row.GetIndex());
            ViewModel.StartRowsLoading();
        }

        private void PackagingsDataGrid_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            // A row leaving the viewport withdraws its pending load request.
            ViewModel.RefuseRowLoading(e.Row.GetIndex());
        }

        protected void RequestPackagingGridRefreshing()
        {
            // не выполняет обновлений на неактивной вкладке
            if (Visibility != Visibility.Visible)
                return;

            // выполняем отложенное исполнение
            _gridRefreshingSubject.SchedulePerforming();
        }
        #endregion

        private void PackagingControl_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The timer runs only while the control is visible.
            _timer.Enabled = (bool)e.NewValue;
            if (e.OldValue == e.NewValue || !(bool)e.NewValue)
                return;
            // On becoming visible the rows are rebuilt for the folder's UI item count, or for
            // MaximumOrdersPerPage when that count is unknown, and RefuseRowLoading is passed in
            // to be called per row index.
            ViewModel.ResetRows(ViewModel.Folder.UIItemsCount ?? ReadyCloud.ReadyCloudApi.MaximumOrdersPerPage, ViewModel.RefuseRowLoading);
            RequestPackagingGridRefreshing();
        }

        /// <summary>
        /// Обновить активные страницы
        /// </summary>
        private void UpdateActivePages()
        {
            if(Visibility != Visibility.Visible)
                return;

            // Both indices are nullable; when either is null there is no visible range to update.
            var fvri = PackagingsDataGrid.GetFirstVisibleRowIndex();
            var lvri = PackagingsDataGrid.GetLastVisibleRowIndex();

            if (fvri == null || lvri == null)
                return;

            // The folder stores content by its own index, so the visible UI indices are converted
            // before the loaded items in that range are read.
            var cifvri = ViewModel.Folder.GetContentIndexByUIIndex((int) fvri);
            var cilvri = ViewModel.Folder.GetContentIndexByUIIndex((int) lvri);

            // If any visible packaging is still queued in PackagingUpdater, this pass is skipped
            // and the timer tries again on its next tick.
            if (ViewModel.Folder.GetLoadedContent(cifvri, cilvri)
                .Any(x => PackagingUpdater.Instance.IsInQueueById(x.Id)))
                return;

            // Withdrawing pending loads and marking the visible range dirty makes the rows
            // realized by the following refresh request their content again.
            ViewModel.RefuseRowLoading((int) fvri, (int) lvri);
            ViewModel.Folder.MarkUIContentAsDirty((int) fvri, (int) lvri);
            // When the folder reports no items, the count is reset to unknown and one row is kept,
            // so the grid still realizes a row and loading can find new items.
            if(ViewModel.Folder.ItemsCount == 0)
            {
                ViewModel.Folder.SetItemsCount(null);
                ViewModel.ResetRows( 1, uiIndex => { ViewModel.RefuseRowLoading(uiIndex); });
            }
            RequestPackagingGridRefreshing();
        }

        public void UpdateActivePagesIfNeeded()
        {
            // Nothing is reloaded while the folder reports itself as up to date.
            if (ViewModel.Folder.IsUpToDate(true))
                return;
            
            UpdateActivePages();
        }

        private void PackagingsDataGrid_OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            ViewModel.RemoveSynchronizedFlags();
        }

        /// <summary>
        /// Finds and removes packagings with duplicated ids.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ButtonRemoveDuplicates_OnClick(object sender, RoutedEventArgs e)
        {
            ButtonRemoveDuplicates.IsEnabled = false;
            try
            {
                // The ContinueWith continuation may run on a pool thread, so UpdateActivePages
                // goes through the Dispatcher; awaiting the continuation means an exception from
                // the duplicate search is not rethrown here.
                await MainWindow.Instance.FindAndRemovePackagingDuplicatesAsync().ContinueWith(t =>
                {
                    Dispatcher?.Invoke(UpdateActivePages);
                });
            }
            finally
            {
                ButtonRemoveDuplicates.IsEnabled = true;
            }
        }

        public async Task SearchAndNavigateTo(long id)
        {
            var foundedIndex = await PerformPackagingSearch(id);
            if (foundedIndex == null)
                return;

            // A result of -1 means the found content index has no row in the current UI, so
            // nothing is selected.
            var index = ViewModel.Folder.GetUIIndexByContentIndex((int)foundedIndex);

            if (index == -1)
                return;

            // The grid scrolls first so that the row is realized, and then the row is selected.
            PackagingsDataGrid.ScrollIntoView(ViewModel.Rows[index]);
            PackagingsDataGrid.SelectedItem = ViewModel.Rows[index];
        }

        public async Task<int?> PerformPackagingSearch(long id)
        {
            // The lock returns the token source that controls the progress dialog; Unlock in the
            // finally block releases it after the search has finished or failed.
            var showTokenSource = await GlobalProgressIndicationDialog.Instance.LockAsync<PackagingSearchViewModel>();
            try
            {
                GlobalProgressIndicationDialog.Instance.Reset(0);
                var result = ViewModel
                    .CreatePackagingSearchBuilder(id)
                    .AssignPagesLoadingEventHandler((s, count, itemsCount) =>
                    {
                        // The progress total starts at zero and is reset to the item count once
                        // page loading reports it.
                        GlobalProgressIndicationDialog.Instance.Reset(itemsCount);
                    })
                    .AssignPageLoadedEventHandler(s =>
                    {
                        // Each loaded page adds MaximumItemsPerPage to the progress on the UI
                        // thread; the task is started with the dialog's token, so once that token
                        // is cancelled, increments that have not started yet are skipped.
                        Task.Factory.StartNew(() => { Dispatcher.Invoke(() =>
                            {
                                GlobalProgressIndicationDialog.Instance.Increase(ViewModel.Folder.MaximumItemsPerPage);
                            }); }, showTokenSource.Token);
                    })
                    .SetCancellationTokenSource(showTokenSource)
                    .Run()
                    .ContinueWith(t =>
                        {
                            // The continuation runs on the UI context, cancels the token so the
                            // delayed dialog and pending increments stop, hides the dialog, and
                            // passes the search result on; t.Result rethrows if the search
                            // faulted.
                            if(!showTokenSource.IsCancellationRequested)
                                showTokenSource.Cancel();

                            GlobalProgressIndicationDialog.Instance.Hide();
                            return t.Result;
                        }
                    , TaskScheduler.FromCurrentSynchronizationContext());

                // The dialog is shown only after the search has started, with a delay tied to the
                // same token source.
                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);
                return await result;
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        private void PackagingsDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // We set Handled to true so that we can do the sorting ourselves.
            e.Handled = true;

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Ctrl+click on a header clears both the arrow and the view model's sorting.
                e.Column.SortDirection = null;
                ViewModel.RemoveSorting();
                return;
            }

            // The direction alternates: from none or Descending it becomes Ascending, and from
            // Ascending it becomes Descending, so clicking an unsorted column twice gives
            // Ascending and then Descending.
            e.Column.SortDirection = e.Column.SortDirection != System.ComponentModel.ListSortDirection.Ascending ? 
                System.ComponentModel.ListSortDirection.Ascending : 
                System.ComponentModel.ListSortDirection.Descending;

            // Apply sorting by the sort member path of the column.
            ViewModel.ApplySorting(e.Column.SortMemberPath, e.Column.SortDirection == System.ComponentModel.ListSortDirection.Descending);
        }
    }
}
