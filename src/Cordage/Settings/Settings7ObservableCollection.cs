using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using com.nortetor.cordage.config;

namespace ReadyShipper.Cordage.Settings
{
    public delegate void Settings7CollectionChangedEventHandler<T>(Settings7ObservableCollection<T> sender);

    /// <summary>
    /// A list kept in the preferences: filled once by the loader from the current preferences, it
    /// raises Changed when an item is added, removed, moved or replaced, or when an item reports a
    /// property change, so the owner can write the list back.
    /// </summary>
    public class Settings7ObservableCollection<T> : ObservableCollection<T>
    {
        public event Settings7CollectionChangedEventHandler<T> Changed;

        public Settings7ObservableCollection(Func<Preferences, List<T>> loader)
            : base(loader(PreferencesProvider.getPreferences()) ?? new List<T>())
        {
            foreach (var item in this)
            {
                Subscribe(item);
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    Unsubscribe(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    Subscribe(item);
                }
            }

            base.OnCollectionChanged(e);
            Changed?.Invoke(this);
        }

        /// <summary>
        /// Clear gives no old items, so the items are let go of here before they are removed.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Unsubscribe(item);
            }

            base.ClearItems();
        }

        private void Subscribe(T item)
        {
            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged -= Item_PropertyChanged;
                notifier.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Unsubscribe(T item)
        {
            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Changed?.Invoke(this);
        }
    }
}
