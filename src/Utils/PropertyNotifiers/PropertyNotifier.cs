/*
 * Provides change notification in two layers. The base raises PropertyChanged, ignores duplicate
 * handlers, and sets IsDirty by comparing tracked properties against a snapshot taken in
 * ClearDiff. The generic subclass wraps a source object of type T, reads and writes its properties
 * through reflection by caller name, and relays the source's own change events. Swapping the
 * source through ChangeSource raises SourceChanged, which the wrapper handles itself by announcing
 * that every property changed. Dirty tracking does nothing until ClearDiff has been called once.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;

using com.nortetor.cordage.config;

using ReadyShipper.Annotations;

namespace ReadyShipper.Utils.PropertyNotifiers
{
  public class PropertyNotifier<T>: PropertyNotifier, INativeWrapper<T>, INativeWrapper
    where T: class, new()
  {
    /// <summary>
    /// Wrapped object. When it is null, getters return the not-set value and setters do nothing.
    /// </summary>
    protected T _source;

    [Browsable(false)]
    public virtual bool IsEmpty => _source == null;

    [Browsable(false)]
    public virtual T WrappedValue => _source;

    public event SourceChangedEventHandler SourceChanged;

    /// <summary>
    /// Starts the wrapper with a new T, so it is not empty.
    /// </summary>
    public PropertyNotifier()
      : this(new T())
    {
    }

    public PropertyNotifier(T source)
    {
      _source = source;
      SubscribeListeners(source);

      // Because the wrapper subscribes to its own event, every source swap and every relayed inner
      // swap announces a change of all properties.
      SourceChanged += FullUpdating_SourceChanged;
    }

    /// <summary>
    /// Each handler is removed before it is added, so calling this again for the same source does
    /// not stack subscriptions.
    /// </summary>
    protected virtual void SubscribeListeners(T source)
    {
      if (source is INativeWrapper wrapper)
      {
        wrapper.SourceChanged -= PropertyNotifier_InternalSourceChanged;
        wrapper.SourceChanged += PropertyNotifier_InternalSourceChanged;
      }

      if (source is INotifyPropertyChanged subscriptable)
      {
        subscriptable.PropertyChanged -= PropertyNotifier_InternalPropertyChanged;
        subscriptable.PropertyChanged += PropertyNotifier_InternalPropertyChanged;
      }
    }

    protected virtual void UnsubscribeListeners(T source)
    {
      if (source is INativeWrapper wrapper)
      {
        wrapper.SourceChanged -= PropertyNotifier_InternalSourceChanged;
      }

      if (source is INotifyPropertyChanged subscriptable)
      {
        subscriptable.PropertyChanged -= PropertyNotifier_InternalPropertyChanged;
      }
    }

    /// <summary>
    /// A null property name means all properties changed. The dirty check ignores null names.
    /// </summary>
    private void FullUpdating_SourceChanged(object sender, object oldSource, object newSource)
    {
      OnPropertyChanged(null);
    }

    /// <summary>
    /// Passing the same reference does nothing. Otherwise listeners move from the old source to the
    /// new one before SourceChanged is raised, so handlers already see the new source.
    /// </summary>
    public void ChangeSource(T newSource)
    {
      if (_source == newSource)
      {
        return;
      }

      var oldSource = _source;

      UnsubscribeListeners(_source);
      _source = newSource;
      SubscribeListeners(_source);

      PropertyNotifier_OnSourceChanged(oldSource, newSource);
    }

    /// <summary>
    /// A source that is itself a wrapper reports that its inner value changed. The current source
    /// is passed as both old and new because this wrapper's own source did not change.
    /// </summary>
    private void PropertyNotifier_InternalSourceChanged(object sender, object oldSource, object newSource)
    {
      SourceChanged?.Invoke(this, _source, _source);
    }

    private void PropertyNotifier_OnSourceChanged(object oldSource, object newSource)
    {
      SourceChanged?.Invoke(this, oldSource, newSource);
    }

    /// <summary>
    /// Re-raises the source's change under the same name, which also runs the dirty check for that
    /// name.
    /// </summary>
    private void PropertyNotifier_InternalPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Reads the property of T named after the calling member; for example, a Weight getter reads
    /// _source.Weight. An empty source or a null property value yields UtilsHelper.GetNotSetValue,
    /// and a name that T lacks throws.
    /// </summary>
    protected DataT GetSourceValue<DataT>([CallerMemberName] string name = null)
    {
      if (_source == null)
      {
        return UtilsHelper.GetNotSetValue<DataT>();
      }

      var pi = typeof(T).GetProperty(name ?? string.Empty);
      if (pi == null)
      {
        throw new ArgumentException($"Wrong property name ({typeof(T).Name}, {name})");
      }

      return (DataT)(pi.GetValue(_source, null) ?? UtilsHelper.GetNotSetValue<DataT>());
    }

    /// <summary>
    /// Same lookup as GetSourceValue, limited to INativeDBType results, with a second fallback to
    /// the not-set value if the result is still null.
    /// </summary>
    protected DataT GetSourceDBValue<DataT>([CallerMemberName] string name = null)
      where DataT: global::ReadyShipper.Cordage.NativeDBTypes.INativeDBType
    {
      var value = GetSourceValue<DataT>(name);
      if (value == null)
      {
        return UtilsHelper.GetNotSetValue<DataT>();
      }

      return value;
    }

    /// <summary>
    /// Writes to the same-named property of T. It is skipped when there is no source, but a name
    /// that T lacks throws.
    /// </summary>
    protected void SetValueToSourceIfExist<DataT>(DataT newValue, [CallerMemberName] string name = null)
    {
      if (_source == null)
      {
        return;
      }

      var pi = typeof(T).GetProperty(name ?? string.Empty);
      if (pi == null)
      {
        throw new ArgumentException($"Wrong property name ({typeof(T).Name}, {name})");
      }

      pi.SetValue(_source, newValue);
    }
  }

  public class PropertyNotifier: INotifyPropertyChanged
  {
    /// <summary>
    /// Properties collected in the constructor whose current values ClearDiff snapshots.
    /// </summary>
    private readonly List<PropertyInfo> _canBeDirtyProperties;
    /// <summary>
    /// Snapshot keyed by property name. It stays null until the first ClearDiff, and while it is
    /// null dirty checks return at once.
    /// </summary>
    private ConcurrentDictionary<string, DirtyPropertyInfo> _initialValues;


    private PropertyChangedEventHandler _propertyChanged;

    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        // A handler already in the invocation list is not added again and the subscribe hook is
        // not called, so one handler never gets the same event twice.
        if (null == _propertyChanged || !_propertyChanged.GetInvocationList().Contains(value))
        {
          _propertyChanged += value;
          PropertyChangedEventSubscribed();
        }
      }
      remove
      {
        // The unsubscribe hook runs even if the handler was never subscribed.
        _propertyChanged -= value;
        PropertyChangedEventUnsubscribed();
      }
    }

    private bool _isDirty;
    [Browsable(false)]
    public virtual bool IsDirty
    {
      get => _isDirty;
      // A change is raised only when the flag actually flips.
      protected set
      {
        if (_isDirty == value)
        {
          return;
        }

        _isDirty = value;
        OnPropertyChanged(nameof(IsDirty));
      }
    }

    protected PropertyNotifier()
    {
      // In the designer, a new Preferences object is set on the PreferencesProvider instance.
      if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
      {
        PreferencesProvider.getInstance().setPreferences(new Preferences());
      }

      _canBeDirtyProperties = this
        .GetPropertiesByAttributeType<PropertyNotifier>(typeof(CanBeDirtyAttribute))
        .ToList();
    }

    /// <summary>
    /// The dirty check runs before handlers are notified, so a handler that reads IsDirty already
    /// sees the updated flag.
    /// </summary>
    public virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
      CheckIfPropertyIsDirty(propertyName);

      _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    
    /// <summary>
    /// When the default equality comparer finds the values equal, returns false and raises nothing.
    /// Otherwise it stores the value, notifies and returns true.
    /// </summary>
    public bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      if (EqualityComparer<T>.Default.Equals(field, value))
      {
        return false;
      }

      field = value;
      OnPropertyChanged(propertyName);

      return true;
    }

    public bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      return SetField(ref field, value, propertyName);
    }

    protected virtual void PropertyChangedEventSubscribed()
    {
    }

    protected virtual void PropertyChangedEventUnsubscribed()
    {
    }

    /// <summary>
    /// Sets IsDirty the first time a snapshotted property reads back as a different object than its
    /// snapshot. Once the flag is set, checks stop until ClearDiff resets it.
    /// </summary>
    private void CheckIfPropertyIsDirty(string propertyName)
    {
      if (IsDirty || propertyName == null || !(_initialValues?.ContainsKey(propertyName) ?? false))
      {
        return;
      }

      if (!_initialValues.TryGetValue(propertyName, out var dirtyPropertyInfo))
      {
        return;
      }

      // Reads the property's current value from this object by reflection.
      var currentValue = dirtyPropertyInfo.Info.GetValue(this);

      if (dirtyPropertyInfo.InitialValue == currentValue)
      {
        return;
      }

      // When a collection property is replaced, for example list A in the snapshot and list B now,
      // the handler is detached from A and attached to B, so in-place edits of B still mark the
      // object dirty.
      if (dirtyPropertyInfo.InitialValue is INotifyCollectionChanged collection)
      {
        collection.CollectionChanged -= Collection_CollectionChanged;
      }

      if (currentValue is INotifyCollectionChanged newCollection)
      {
        newCollection.CollectionChanged -= Collection_CollectionChanged;
        newCollection.CollectionChanged += Collection_CollectionChanged;
      }

      IsDirty = true;
    }

    /// <summary>
    /// Takes a new baseline. It snapshots each tracked property's current value, watches collection
    /// values for in-place edits, and clears IsDirty. The dictionary is created on the first call.
    /// </summary>
    public void ClearDiff()
    {
      (_initialValues ?? (_initialValues = new ConcurrentDictionary<string, DirtyPropertyInfo>()))
        .Clear();

      foreach (var pi in _canBeDirtyProperties)
      {
        var dpi = new DirtyPropertyInfo(pi, pi.GetValue(this));
        if (dpi.InitialValue is INotifyCollectionChanged collection)
        {
          collection.CollectionChanged -= Collection_CollectionChanged;
          collection.CollectionChanged += Collection_CollectionChanged;
        }

        _initialValues.AddOrUpdate(pi.Name, dpi, (key, oldValue) => dpi);
      }

      IsDirty = false;
    }

    /// <summary>
    /// Any change event from a watched collection marks the object dirty.
    /// </summary>
    private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      IsDirty = true;
    }
  }
}
