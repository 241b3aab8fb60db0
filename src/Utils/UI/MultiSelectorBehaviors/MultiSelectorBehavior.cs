/*
 * Lets XAML bind a list to the selected items of a MultiSelector or ListBox through the
 * SynchronizedSelectedItems attached property. Setting that property on a Selector creates a
 * SynchronizationManager and stores it on the control in a private attached property. The manager
 * passes the control's SelectedItems, the bound list, and the optional ItemFilter and
 * ItemConverter to a ListSynchronizer. When the target is a SyncDataGrid, changes reported for the
 * master list are bracketed by the grid's BeginSelectionChanging and EndSelectionChanging calls.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ReadyShipper.UserControls.Main;

namespace ReadyShipper.Utils.UI.MultiSelectorBehaviors
{
    public class ListItemFilter
    {
        /// <summary>
        /// The default accepts every item. Subclasses override it and are attached through the
        /// ItemFilter property.
        /// </summary>
        public virtual bool Filter(object item, bool reverseDirection)
        {
            return true;
        }
    }

    public class ListItemConverter
    {
        /// <summary>
        /// The default returns the item unchanged. Subclasses override it to supply a different
        /// object and are attached through the ItemConverter property.
        /// </summary>
        public virtual object Convert(object item, bool reverseDirection)
        {
            return item;
        }
    }

    public static class MultiSelectionSyncHandler
    {
        private class SynchronizationManager
        {
            private readonly Selector _multiSelector;
            /// <summary>
            /// Replaced on each StartSynchronizingList call, and null until a call finds a bound
            /// list.
            /// </summary>
            private ListSynchronizer _synchronizer;

            public SynchronizationManager(Selector selector)
            {
                _multiSelector = selector;
            }

            public void StartSynchronizingList()
            {
                // The bound list is read from the control again here, and nothing starts while it
                // is null.
                var syncList = GetSynchronizedSelectedItems(_multiSelector);
                if (syncList == null) return;

                // Handlers are detached from the previous synchronizer so its events no longer
                // reach the grid.
                if (_synchronizer != null)
                {
                    _synchronizer.ListContentChanging -= _synchronizer_ListContentChanging;
                    _synchronizer.ListContentChanged -= _synchronizer_ListContentChanged;
                }
                // The filter and converter are read only at this point. They have no change
                // callback, so changing those attached properties later takes effect only the next
                // time the list is started.
                _synchronizer = new ListSynchronizer(GetSelectedItemsCollection(_multiSelector), syncList, GetItemFilter(_multiSelector), GetItemConverter(_multiSelector));

                _synchronizer.ListContentChanging += _synchronizer_ListContentChanging;
                _synchronizer.ListContentChanged += _synchronizer_ListContentChanged;
                // Only a SyncDataGrid supplies a dispatcher; for other selectors it is null.
                _synchronizer.ControlDispatcher = (_multiSelector as SyncDataGrid)?.Dispatcher;
                _synchronizer.StartSynchronizing();
            }

            private void _synchronizer_ListContentChanging(ListSynchronizer sender, bool isMasterList)
            {
                // Events for the other list are ignored; only master-list changes are wrapped in
                // the grid's selection-changing calls.
                if (!isMasterList)
                {
                    return;
                }
                (_multiSelector as SyncDataGrid)?.BeginSelectionChanging();
            }

            private void _synchronizer_ListContentChanged(ListSynchronizer sender, bool isMasterList)
            {
                if (!isMasterList)
                {
                    return;
                }
                (_multiSelector as SyncDataGrid)?.EndSelectionChanging();
            }

            public void StopSynchronizing()
            {
                _synchronizer?.StopSynchronizing();
            }

            private static IList GetSelectedItemsCollection(Selector selector)
            {
                // DataGrid is a MultiSelector, and ListBox has its own SelectedItems. Any other
                // selector, such as a ComboBox, throws.
                if (selector is MultiSelector)
                {
                    return (selector as MultiSelector).SelectedItems;
                }
                if (selector is ListBox)
                {
                    return (selector as ListBox).SelectedItems;
                }

                throw new InvalidOperationException("Target object has no SelectedItems property to bind.");
            }
        }

        /// <summary>
        /// The only attached property here with a change callback; assigning it starts or restarts
        /// synchronization.
        /// </summary>
        public static readonly DependencyProperty SynchronizedSelectedItems = DependencyProperty.RegisterAttached("SynchronizedSelectedItems", typeof(IList), typeof(MultiSelectionSyncHandler), new PropertyMetadata(null, OnSynchronizedSelectedItemsChanged));
        /// <summary>
        /// A private per-control slot that keeps the manager between property changes.
        /// </summary>
        private static readonly DependencyProperty SynchronizationManagerProperty = DependencyProperty.RegisterAttached("SynchronizationManager", typeof(SynchronizationManager), typeof(MultiSelectionSyncHandler), new PropertyMetadata(null));
        public static readonly DependencyProperty ItemFilter = DependencyProperty.RegisterAttached("ItemFilter", typeof(ListItemFilter), typeof(MultiSelectionSyncHandler));
        public static readonly DependencyProperty ItemConverter = DependencyProperty.RegisterAttached("ItemConverter", typeof(ListItemConverter), typeof(MultiSelectionSyncHandler));


        public static IList GetSynchronizedSelectedItems(DependencyObject dependencyObject)
        {
            return (IList)dependencyObject.GetValue(SynchronizedSelectedItems);
        }

        public static void SetSynchronizedSelectedItems(DependencyObject dependencyObject, IList value)
        {
            dependencyObject.SetValue(SynchronizedSelectedItems, value);
        }

        private static SynchronizationManager GetSynchronizationManager(DependencyObject dependencyObject)
        {
            return (SynchronizationManager)dependencyObject.GetValue(SynchronizationManagerProperty);
        }

        private static void SetSynchronizationManager(DependencyObject dependencyObject, SynchronizationManager value)
        {
            dependencyObject.SetValue(SynchronizationManagerProperty, value);
        }

        public static ListItemFilter GetItemFilter(DependencyObject dependencyObject)
        {
            return (ListItemFilter)dependencyObject.GetValue(ItemFilter);
        }

        public static void SetItemFilter(DependencyObject dependencyObject, ListItemFilter value)
        {
            dependencyObject.SetValue(ItemFilter, value);
        }

        public static ListItemConverter GetItemConverter(DependencyObject dependencyObject)
        {
            return (ListItemConverter)dependencyObject.GetValue(ItemConverter);
        }

        public static void SetItemConverter(DependencyObject dependencyObject, ListItemConverter value)
        {
            dependencyObject.SetValue(ItemConverter, value);
        }

        private static void OnSynchronizedSelectedItemsChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Replacing or clearing the list stops the running manager and drops it, so a new list
            // gets a fresh manager. Setting the property to null only stops synchronization.
            if (e.OldValue != null)
            {
                GetSynchronizationManager(dependencyObject)?.StopSynchronizing();
                SetSynchronizationManager(dependencyObject, null);
            }

            // Nothing starts when the new value is null or the target is not a Selector.
            if (e.NewValue is IList newValue && dependencyObject is Selector selector)
            {
                var manager = GetSynchronizationManager(dependencyObject);

                // Creates the manager on first use and stores it on the control so a later change
                // can stop it.
                if (manager == null)
                {
                    manager = new SynchronizationManager(selector);
                    SetSynchronizationManager(dependencyObject, manager);
                }

                manager.StartSynchronizingList();
            }
        }
    }
}
