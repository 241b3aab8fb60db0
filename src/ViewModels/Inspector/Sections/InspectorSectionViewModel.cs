/*
 * Base for inspector sections that show and edit one shared view of several entities of type T.
 * Property getters call GetValue, which records which bound member depends on which entity
 * property, then returns the value all entities share or the "not set" value. Setters compare
 * against that joint value and write to every entity inside a started task, raising
 * NewValueApplying before and NewValueApplied after. Collection changes refresh every registered
 * member, while an item property change refreshes only members registered under that name. Changes
 * to the issue collection keep a map from field name to issue and raise "Issues.<field>" so
 * bindings can query GetIssue.
 */
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.UserControls.Primitives;
using ReadyShipper.ViewModels.Inspector.Sections.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public abstract class InspectorSectionViewModel<T> : PropertyNotifier,
                                                         IHasGenieIssues
            where T : PropertyNotifier, ICordageDataEntity
    {
        private readonly BulkObservableCollection<T> _entities;

        /// <summary>
        /// Entity property name (or the name IsSet extracts) mapped to the view-model members to
        /// re-notify. A member is added only after its getter has run once.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> _members;
        /// <summary>
        /// Holds at most one issue per field; the first one added is kept.
        /// </summary>
        private readonly Dictionary<string, NativeOrderIssue> _problemFields;

        /// <summary>
        /// Public property names of T, read once by reflection and used by HasProperty.
        /// </summary>
        private readonly List<string> _properties;

        public event NewValueApplyingEventHandler<T> NewValueApplying;
        public event NewValueAppliedEventHandler<T> NewValueApplied;

        public InspectorSectionViewModel()
                : this(new BulkObservableCollection<T>())
        {
        }

        public InspectorSectionViewModel(BulkObservableCollection<T> entities)
                : this(entities, new ConcurrentBulkObservableCollection<IssueRootViewModel>())
        {
        }

        public InspectorSectionViewModel(BulkObservableCollection<T> entities, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
        {
            _members = new Dictionary<string, HashSet<string>>();
            _problemFields = new Dictionary<string, NativeOrderIssue>();
            _properties = typeof(T).GetProperties().Select(p => p.Name).ToList();

            _entities = entities;
            _entities.CollectionChanged += _entities_CollectionChanged;
            _entities.ItemPropertyChanged += _entities_ItemPropertyChanged;

            issues.CollectionChanged += Issues_CollectionChanged;
        }

        private void _entities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshAll();
        }

        private void _entities_ItemPropertyChanged(object sender, string propertyName)
        {
            // A null property name is treated as every property changing.
            if (propertyName != null)
                RefreshAllRelatedTo(propertyName);
            else
                RefreshAll();
        }

        /// <summary>
        /// Works in three passes. First it drops the fields of issues in removed roots. If anything
        /// was removed, it then re-adds fields from all remaining roots, so a field still covered
        /// by another root comes back. Last it adds the fields of new roots. Example: "Weight" is
        /// flagged in R1 and R2; removing R1 removes Weight, then re-adds it from R2.
        /// </summary>
        private void Issues_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (e.OldItems ?? new List<IssueRootViewModel>())
                .Cast<IssueRootViewModel>()
                .SelectMany(p => p.Issues)
                .Where(IsRelatedToIssue)
                .SelectMany(p => p.PropertyNames)
                .ToList()
                .ForEach(RemoveProblemField);

            if (e.OldItems != null)
                ((IEnumerable<IssueRootViewModel>)sender)
                    .SelectMany(p => p.Issues)
                    .Where(IsRelatedToIssue)
                    .ToList()
                    .ForEach(p => p.PropertyNames.ForEach(pn => AddProblemField(pn, p)));

            (e.NewItems ?? new List<IssueRootViewModel>())
                .Cast<IssueRootViewModel>()
                .SelectMany(p => p.Issues)
                .Where(IsRelatedToIssue)
                .ToList()
                .ForEach(p => p.PropertyNames.ForEach(pn => AddProblemField(pn, p)));

            // A Reset rebuilds the whole map from the collection's current contents instead of
            // relying on the item lists.
            if (e.Action != NotifyCollectionChangedAction.Reset)
                return;

            // Blank names are dropped, and for a name used by several issues the first one in
            // collection order wins.
            var newProblemFields = ((IEnumerable<IssueRootViewModel>)sender)
                .SelectMany(root => root.Issues)
                .Where(issue => issue.PropertyNames.Any(pn => !string.IsNullOrWhiteSpace(pn)) && IsRelatedToIssue(issue))
                .SelectMany(issue => issue.PropertyNames, (issue, pn) => new { Issue = issue, PropertyName = pn })
                .Where(p => !string.IsNullOrWhiteSpace(p.PropertyName))
                .GroupBy(issue => issue.PropertyName)
                .ToDictionary(p => p.Key, p => p.First().Issue);

            ResetProblemFieldsTo(newProblemFields);
        }

        public int Count => _entities?.Count ?? 0;

        public IEnumerable<T> GetEntities()
        {
            return _entities ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Called from a property getter, both names default to that property, so the property is
        /// registered to refresh itself. A caller may pass another entity property name, in which
        /// case memberName is still the calling property.
        /// </summary>
        public virtual DataT GetValue<DataT>([CallerMemberName] string name = null,
                                             [CallerMemberName] string memberName = null)
        {
            RegisterPropertyToRefresh(name, memberName);
            return GetJointValue<DataT>(GetEntities().ToList(), name);
        }

        public virtual DataT GetValue<DataT>(Func<T, object> selector)
        {
            return GetValue<DataT>(GetEntities().ToList(), selector);
        }

        public virtual DataT GetValue<DataT>(List<T> list, Func<T, object> selector)
        {
            return GetJointValue<DataT>(list, selector);
        }

        public virtual void SetValue<DataT>(DataT newValue, [CallerMemberName] string name = null)
        {
            SetValue(newValue,
                     target => DefaultGetter(target, name),
                     (target, val) => DefaultSetter(target, name, val));
        }

        /// <summary>
        /// If the joint value already equals newValue, nothing is written and neither event fires.
        /// Otherwise the method returns before the writes finish. NewValueApplied fires from the
        /// continuation, which runs whether the task succeeded or failed.
        /// </summary>
        public virtual void SetValue<DataT>(DataT newValue,
                                            Func<T, object> getter,
                                            Action<T, object> setter)
        {
            var entities = GetEntities().ToList();
            // With the default getter, a wrong property name throws ArgumentException here, before
            // any write is attempted.
            var oldValue = GetValue<DataT>(entities, getter);

            if (EqualityComparer<DataT>.Default.Equals(oldValue, newValue))
                return;

            NewValueApplying?.Invoke(this);

            _ = SetValueAsync(entities, newValue, setter).ContinueWith(_ =>
            {
                NewValueApplied?.Invoke(this);
            });
        }

        /// <summary>
        /// Runs the setter on each entity in order inside one started Task and awaits it. A null
        /// setter writes nothing.
        /// </summary>
        public async Task SetValueAsync<DataT>(List<T> entities, DataT newValue, Action<T, object> setter)
        {
            var task = new Task(() => entities.ForEach(entity =>
            {
                setter?.Invoke(entity, newValue);
            }));
            task.Start();
            await task;
        }

        private object DefaultGetter(T target, string name)
        {
            var property = typeof(T).GetProperty(name);
            if (property == null)
                throw new ArgumentException($"Wrong property name ({typeof(T).Name}, {name})");

            return property.GetValue(target);
        }

        private void DefaultSetter(T target, string name, object newValue)
        {
            typeof(T).GetProperty(name).SetValue(target, newValue);
        }

        /// <summary>
        /// Gets value thanks to reflection.
        /// </summary>
        /// <param name="list">A list to iterate into.</param>
        /// <param name="name">Property name.</param>
        /// <typeparam name="DataT">The property type.</typeparam>
        /// <returns>The property value shared by all list items, otherwise the "not set" value.</returns>
        protected virtual DataT GetJointValue<DataT>(List<T> list, string name)
        {
            return GetJointValue<DataT>(list,
                                        target => DefaultGetter(target, name));
        }

        /// <summary>
        /// Both list types resolve to the intersection of all entity lists. For any other type, a
        /// null value becomes the "not set" value and values are compared with Distinct; exactly
        /// one distinct value is returned. Example: 2,2 gives 2, while 2,3 or an empty list gives
        /// "not set".
        /// </summary>
        protected virtual DataT GetJointValue<DataT>(List<T> list, Func<T, object> getter)
        {
            if (typeof(List<string>).IsAssignableFrom(typeof(DataT)))
                return (DataT)(object)GetJointListValue<string>(list, getter);

            if (typeof(List<NativeDBLong>).IsAssignableFrom(typeof(DataT)))
                return (DataT)(object)GetJointListValue<NativeDBLong>(list, getter);

            var values = list.Select(p =>
                    (DataT)(getter?.Invoke(p) ?? UtilsHelper.GetNotSetValue<DataT>())).Distinct();

            if (values.Count() == 1)
                return values.First();

            return UtilsHelper.GetNotSetValue<DataT>();
        }

        /// <summary>
        /// Keeps only items present in every entity's list, in the first list's order, and a null
        /// list counts as empty. Example: ["a","b"] and ["b","c"] give ["b"]. With a single entity,
        /// its list is returned without Intersect, so duplicates remain.
        /// </summary>
        protected virtual IEnumerable<ListT> GetJointListValue<ListT>(List<T> list, Func<T, object> getter)
        {
            if (!list.Any())
                return new List<ListT>();

            var firstValue = (List<ListT>)getter?.Invoke(list.First()) ?? new List<ListT>();

            foreach (var toCompare in list.Skip(1))
            {
                firstValue = firstValue.Intersect((List<ListT>)getter?.Invoke(toCompare) ??
                                                  new List<ListT>()).ToList();
            }

            return firstValue;
        }

        protected void RegisterPropertyToRefresh(string name,
                                                 string memberName)
        {
            if (!_members.ContainsKey(name))
            {
                _members.Add(name, new HashSet<string>());
            }

            _members[name].Add(memberName);
        }

        /// <summary>
        /// A member registered under several property names is notified once per registration.
        /// </summary>
        public void RefreshAll()
        {
            foreach (var item in _members.Values.SelectMany(value => value).ToList())
                OnPropertyChanged(item);
        }

        public void RefreshAllRelatedTo(string propertyName)
        {
            if (!_members.ContainsKey(propertyName))
                return;

            _members[propertyName].ToList().ForEach(p => OnPropertyChanged(p));
        }

        /// <summary>
        /// Swaps the contents in one IsolateUpdating call with a Replace action, the old snapshot
        /// and the new items. The CollectionChanged handler then refreshes every registered member.
        /// </summary>
        public void ClearAndAddRange(IEnumerable<T> newEntities)
        {
            _entities.IsolateUpdating(list =>
            {
                list.Clear();
                list.AddRange(newEntities);
            }, NotifyCollectionChangedAction.Replace, _entities.ToList(), newEntities);
        }

        protected virtual bool HasProperty(string propertyName)
        {
            return _properties.Contains(propertyName);
        }

        /// <summary>
        /// An issue counts when at least one of its property names is a property of T.
        /// </summary>
        protected virtual bool IsRelatedToIssue(NativeOrderIssue issue)
        {
            return issue.PropertyNames.Any(pn => !string.IsNullOrEmpty(pn) && HasProperty(pn));
        }

        private void AddProblemField(string fieldName, NativeOrderIssue issue)
        {
            // A field that already holds an issue keeps it; a later issue for the same field is
            // ignored until the field is removed.
            if (string.IsNullOrWhiteSpace(fieldName) || !HasProperty(fieldName) || _problemFields.ContainsKey(fieldName))
            {
                return;
            }

            _problemFields.Add(fieldName, issue);
            OnPropertyChanged($"Issues.{fieldName}");
        }

        private void RemoveProblemField(string fieldName)
        {
            if (!_problemFields.ContainsKey(fieldName))
            {
                return;
            }

            _problemFields.Remove(fieldName);
            OnPropertyChanged($"Issues.{fieldName}");
        }

        /// <summary>
        /// Removes fields missing from the new map, then adds the rest. A field present in both
        /// keeps its old issue, because AddProblemField skips existing keys.
        /// </summary>
        private void ResetProblemFieldsTo(IReadOnlyDictionary<string, NativeOrderIssue> fieldIssues)
        {
            _problemFields
                .Where(pf => !fieldIssues.ContainsKey(pf.Key))
                .ToList()
                .ForEach(pf => RemoveProblemField(pf.Key));

            fieldIssues.ToList()
                .ForEach(fi => AddProblemField(fi.Key, fi.Value));
        }

        /// <summary>
        /// Returns null for a blank name or a field with no issue.
        /// </summary>
        public NativeOrderIssue GetIssue(string fieldName)
        {
            return string.IsNullOrWhiteSpace(fieldName) || !_problemFields.ContainsKey(fieldName)
                    ? null
                    : _problemFields[fieldName];
        }

        public bool IsSet<DataT>([CallerMemberName] string name = null,
                                 [CallerMemberName] string memeberName = null)
        {
            // Extracts the entity property from the caller's name, so "IsMessageSet" gives
            // "Message". Registering under that name refreshes IsMessageSet whenever Message
            // changes. A name not matching the pattern is used as it stands.
            var realName = Regex.Match(name ?? string.Empty, "Is(.+)Set", RegexOptions.Singleline).Groups[1].Value;
            if (string.IsNullOrWhiteSpace(realName))
            {
                realName = name ?? string.Empty;
            }

            RegisterPropertyToRefresh(realName, memeberName);

            if (typeof(DataT) == typeof(string))
            {
                // For strings, only a non-blank joint value counts as set.
                return !string.IsNullOrWhiteSpace(GetValue<string>(entity => entity.GetFieldValue<DataT>(realName, false)));
            }

            var value = GetValue<DataT>(entity =>
                    entity.GetFieldValue<DataT>(realName, false));

            // Native types report through IsSet, lists count as set when non-empty, and any other
            // value counts as set when non-null.
            switch (value)
            {
                case INativeDBType nativeDbType:
                    return nativeDbType.IsSet;

                case System.Collections.IList list:
                    return list.Count > 0;

                default:
                    return value != null;
            }
        }
    }
}
