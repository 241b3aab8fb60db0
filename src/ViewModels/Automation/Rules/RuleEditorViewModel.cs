using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using ReadyShipper.Annotations;
using ReadyShipper.Utils;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.ViewModels.Automation.Rules.Enumerators;
using com.nortetor.cordage.plugins.automation.wizard;
using com.nortetor.cordage.plugins.automation.wizard.filter;
using com.nortetor.cordage.plugins.automation.wizard.filter.logical;
using com.nortetor.cordage.plugins.automation.wizard.filter.order;
using com.nortetor.cordage.plugins.automation.wizard.filter.item;
using com.nortetor.cordage.plugins.automation.wizard.action;
using com.nortetor.cordage.plugins.automation.wizard.action.item;
using com.nortetor.cordage.plugins.automation.wizard.action.order;
using com.nortetor.cordage.plugins.automation.wizard.action.box;
using com.nortetor.cordage.plugins.automation.enums;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Constants;
using Action = com.nortetor.cordage.plugins.automation.wizard.action.Action;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// View model for rule editor UI.
    /// </summary>
    public class RuleEditorViewModel : PropertyNotifier, INotifyDataErrorInfo
    {
        /// <summary>
        /// Occurs when `RuleItem` is about to be changed.
        /// </summary>
        public event RuleItemChangingEventHandler RuleItemChanging;
        public delegate void RuleItemChangingEventHandler(RuleEditorViewModel sender, RuleViewModel ruleItem);

        /// <summary>
        /// Occurs when `RuleItem` value is changed.
        /// </summary>
        public event RuleItemChangedEventHandler RuleItemChanged;
        public delegate void RuleItemChangedEventHandler(RuleEditorViewModel sender, RuleViewModel ruleItem);

        /// <summary>
        /// Message that may appear when hotkey has been changed or is already used by other rule.
        /// </summary>
        private string hotkeyWarningMessage;

        /// <summary>
        /// UUID of a current rule.
        /// </summary>
        [CanBeDirty]
        private string RuleUUID
        {
            get => RuleItem?.UUID;
            set
            {
                if (string.Equals(RuleUUID, value, StringComparison.Ordinal)) return;

                // With no rule loaded, the value is dropped, but the change notification is still
                // raised.
                if (RuleItem != null) RuleItem.UUID = value;
                OnPropertyChanged(nameof(RuleUUID));
            }
        }

        /// <summary>
        /// Message that may appear when hotkey has been changed or is already used by other rule.
        /// </summary>
        public string HotkeyWarningMessage
        {
            get => hotkeyWarningMessage;
            set
            {
                if (string.Equals(hotkeyWarningMessage, value, StringComparison.Ordinal)) return;

                hotkeyWarningMessage = value;
                // The visibility flag is derived from the message, so it is notified along with
                // it.
                OnPropertyChanged(nameof(IsHotkeyWarningVisible));
                OnPropertyChanged(nameof(HotkeyWarningMessage));
            }
        }

        /// <summary>
        /// Whether to show the warning for hotkeys or not.
        /// </summary>
        public bool IsHotkeyWarningVisible => !string.IsNullOrEmpty(HotkeyWarningMessage);

        /// <summary>
        /// A rule to be managed and shown in the rule editor.
        /// </summary>
        public RuleViewModel RuleItem
        {
            get => ruleItem;
            set
            {
                if (ReferenceEquals(value, ruleItem)) return;

                // Raised while ruleItem still holds the old rule. The changing handler saves dirty
                // edits into that old rule, so the assignment below must come after this call.
                RuleItemChanging?.Invoke(this, ruleItem);

                ruleItem = value;
                OnPropertyChanged(nameof(RuleUUID));
                OnPropertyChanged(nameof(RuleName));
                OnPropertyChanged(nameof(Enabled));
                OnPropertyChanged(nameof(Hotkey));
                OnPropertyChanged(nameof(Description));
                OnPropertyChanged(nameof(RuleItem));

                RuleItemChanged?.Invoke(this, ruleItem);
            }
        }
        private RuleViewModel ruleItem;

        /// <summary>
        /// Rule name.
        /// </summary>
        [CanBeDirty]
        [Required(ErrorMessage = "Rule name cannot be left blank.")]
        public string RuleName
        {
            get => RuleItem?.Name;

            set
            {
                if (string.Equals(RuleName, value, StringComparison.Ordinal)) return;

                if (RuleItem != null)
                    RuleItem.Name = value;

                OnPropertyChanged(nameof(RuleName));
            }
        }

        /// <summary>
        /// The indicator of whether or not to evaluate the rule.
        /// </summary>
        [CanBeDirty]
        public bool Enabled
        {
            // With no rule loaded, the editor reports the rule as enabled.
            get => RuleItem?.Enabled ?? true;
            set
            {
                if (Enabled == value) return;

                if (RuleItem != null) RuleItem.Enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }

        /// <summary>
        /// Key combination to trigger the rule.
        /// </summary>
        [CanBeDirty]
        public string Hotkey
        {
            get => RuleItem?.Hotkey;
            set
            {
                if (string.Equals(Hotkey, value, StringComparison.Ordinal)) return;

                if (RuleItem != null)
                    RuleItem.Hotkey = value;

                OnPropertyChanged(nameof(Hotkey));
            }
        }

        /// <summary>
        /// Rule description.
        /// </summary>
        [CanBeDirty]
        public string Description
        {
            get => RuleItem?.Description;
            set
            {
                if (string.Equals(Description, value, StringComparison.Ordinal)) return;

                if (RuleItem != null)
                    RuleItem.Description = value;

                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The list of all available rule triggers.
        /// </summary>
        public List<RuleTriggerViewModel> RuleTriggerList => RuleTriggerViewModel.AllTriggers;

        /// <summary>
        /// The trigger selected for a current rule.
        /// </summary>
        [CanBeDirty]
        public RuleTriggerViewModel SelectedRuleTrigger
        {
            get => selectedRuleTrigger;
            set
            {
                if (Equals(selectedRuleTrigger, value)) return;

                selectedRuleTrigger = value;
                OnPropertyChanged(nameof(IsViewsListSupported));
                OnPropertyChanged(nameof(CanViewsListBeIgnored));
                OnPropertyChanged(nameof(SelectedRuleTrigger));
            }
        }
        private RuleTriggerViewModel selectedRuleTrigger = RuleTriggerViewModel.ManualTrigger;

        /// <summary>
        /// The subset of views an order can be in to trigger the rule.
        /// </summary>
        [CanBeDirty]
        public ObservableCollection<string> SelectedRuleViews { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The list of views choices in visual form to display options for checking and unchecking.
        /// </summary>
        public List<CheckListValueItem> RuleViewsList => GetAvailableRuleViews();

        /// <summary>
        /// Whether to show the "Views" checklist in case of manual or submit triggers or not.
        /// </summary>
        public bool IsViewsListSupported =>
            SelectedRuleTrigger == RuleTriggerViewModel.IncomingOrderInTheViewTrigger || (SelectedRuleTrigger == RuleTriggerViewModel.BeforeShippingTrigger && RuleViewsList.Any());

        /// <summary>
        /// Whether to show the "Do not check order views" checkbox or not.
        /// </summary>
        public bool CanViewsListBeIgnored => SelectedRuleTrigger == RuleTriggerViewModel.BeforeShippingTrigger;

        /// <summary>
        /// Whether to ignore any order view at all or not.
        /// </summary>
        public bool IsViewsListIgnored
        {
            get => isViewsListIgnored;
            set
            {
                if (isViewsListIgnored == value) return;

                isViewsListIgnored = value;
                OnPropertyChanged(nameof(IsViewsListIgnored));
            }
        }
        private bool isViewsListIgnored;

        /// <summary>
        /// The list of all available rule types.
        /// </summary>
        public List<RuleTypeViewModel> RuleTypeList => RuleTypeViewModel.GetAllRuleTypes();

        /// <summary>
        /// The type selected for a current rule.
        /// </summary>
        [CanBeDirty]
        public RuleTypeViewModel SelectedRuleType
        {
            get => selectedRuleType;
            set
            {
                if (Equals(selectedRuleType, value)) return;

                selectedRuleType = value;
                OnPropertyChanged(nameof(SelectedRuleType));
            }
        }
        private RuleTypeViewModel selectedRuleType = RuleTypeViewModel.itemRuleType;

        /// <summary>
        /// The filter specified for each selected rule type.
        /// </summary>
        [CanBeDirty]
        public ObservableCollection<FilterViewModel> FilterSet { get; } = new ObservableCollection<FilterViewModel>();

        /// <summary>
        /// Currently selected filter view model.
        /// </summary>
        public FilterViewModel SelectedFilter
        {
            get => selectedFilter;
            set
            {
                if (Equals(selectedFilter, value)) return;

                selectedFilter = value;
                OnPropertyChanged(nameof(SelectedFilter));
            }
        }
        private FilterViewModel selectedFilter;

        /// <summary>
        /// The action specified for each selected rule type.
        /// </summary>
        [CanBeDirty]
        public ObservableCollection<ActionViewModel> ActionSet { get; } = new ObservableCollection<ActionViewModel>();

        /// <summary>
        /// Currently selected action view model.
        /// </summary>
        public ActionViewModel SelectedAction
        {
            get => selectedAction;
            set
            {
                if (Equals(selectedAction, value)) return;

                selectedAction = value;
                OnPropertyChanged(nameof(SelectedAction));
            }
        }
        private ActionViewModel selectedAction;

        /// <summary>
        /// Views to display.
        /// </summary>
        public ObservableCollection<OrderViewFolder> OrderViews
        {
            get => orderViews;
            set
            {
                if (Equals(orderViews, value)) return;

                orderViews = value;
                OnPropertyChanged(nameof(RuleViewsList));
                OnPropertyChanged(nameof(IsViewsListSupported));
                OnPropertyChanged(nameof(OrderViews));
            }
        }

        /// <summary>
        /// Default view model constructor.
        /// </summary>
        public RuleEditorViewModel()
        {
            PropertyChanged += RuleEditorViewModel_PropertyChanged;
            RuleItemChanging += RuleEditorViewModel_RuleItemChanging;
            RuleItemChanged += RuleEditorViewModel_RuleItemChanged;
            // Sets the starting point for dirty tracking, so a new editor starts clean.
            ClearDiff();

            // Demo filters and actions are generated only in the designer. At runtime the
            // constructor stops here.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;

            GenerateDemoFilters();
            GenerateDemoActions();
        }
        private void GenerateDemoFilters()
        {
            FilterSet.Clear();
            FilterSet.Add(new FilterViewModel(new WeightOrderFilter(NumericOperator.GTE, "0.2 lbs")));
            FilterSet.Add(new FilterViewModel(
                new AllOfThemFilter(new List<Filter>
                {
                    new WeightOrderFilter(NumericOperator.EQ, "0.1 lbs"),
                    new AnyOfThemFilter(new List<Filter>
                    {
                        new WeightOrderFilter(NumericOperator.GTE, "0.5 lbs"),
                        new AnyOfThemFilter(new List<Filter>
                        {
                            new WeightOrderFilter(NumericOperator.GTE, "0.5 lbs"),
                            new AnyOfThemFilter(new List<Filter>
                            {
                                new WeightOrderFilter(NumericOperator.GTE, "0.5 lbs"),
                                new AnyOfThemFilter(new List<Filter>
                                {
                                    new WeightOrderFilter(NumericOperator.GTE, "0.5 lbs"),
                                    new ShipToCountryOrderFilter(StringOperator.ANY_OF, "CA,US"),
                                }.ToJavaList()),
                                new UnitPriceItemFilter(NumericOperator.EQ, "10 USD"),
                            }.ToJavaList()),
                            new UnitPriceItemFilter(NumericOperator.EQ, "10 USD"),
                        }.ToJavaList()),
                        new UnitPriceItemFilter(NumericOperator.EQ, "10 USD"),
                    }.ToJavaList()),
                    new UnitPriceItemFilter(NumericOperator.EQ, "10 USD"),
                    new UnitPriceItemFilter(NumericOperator.LT, "3 USD"),
                }.ToJavaList())));
            FilterSet.Add(new FilterViewModel(new UnitPriceItemFilter(NumericOperator.EQ, "4 USD")));

            // Selects a nested filter two levels deep in the second demo filter. The
            // null-conditionals keep this from throwing if the tree is shorter.
            SelectedFilter = FilterSet.Skip(1).FirstOrDefault()?.Childs.Skip(1).FirstOrDefault()?.Childs.Skip(1).FirstOrDefault();
        }
        private void GenerateDemoActions()
        {
            ActionSet.Clear();
            ActionSet.Add(new ActionViewModel(this, new SetUnitPriceItemAction("1 USD")));
        }

        /// <summary>
        /// On attempt to select another rule automatically save data from previously select rule, similar to
        /// Chrome bookmarks manager UI behavior.
        /// </summary>
        private void RuleEditorViewModel_RuleItemChanging(RuleEditorViewModel sender, RuleViewModel ruleItem)
        {
            // Selecting another rule saves the current one only when something changed. If
            // validation fails, the save is skipped and those edits are not written to the stored
            // rule.
            if (IsDirty)
                Save();
        }

        /// <summary>
        /// Refresh data from an Automation Rule to view model's fields.
        /// </summary>
        private void RuleEditorViewModel_RuleItemChanged(RuleEditorViewModel sender, RuleViewModel ruleItem)
        {
            LoadRule(ruleItem);
        }

        /// <summary>
        /// Whether any data changes have been performed since the last settings save or not.
        /// </summary>
        public override bool IsDirty =>
            base.IsDirty ||
            FilterSet.ToList().Any(f => f.IsDirty) ||
            ActionSet.ToList().Any(a => a.IsDirty);

        /// <summary>
        /// React of changes of `RuleType` by refreshing an available rule actions list for certain rule types.
        /// </summary>
        private void RuleEditorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedRuleType))
            {
                // Available actions depend on the rule type, so changing the type discards the
                // current actions.
                ActionSet.Clear();
            }
            else if (e.PropertyName == nameof(SelectedRuleTrigger) || (e.PropertyName == nameof(IsViewsListIgnored) && IsViewsListIgnored))
            {
                // A new trigger, or switching to ignore views, drops all chosen views. Raising
                // RuleViewsList rebuilds the checkboxes, now unchecked.
                SelectedRuleViews.Clear();
                OnPropertyChanged(nameof(RuleViewsList));
            }
            else if (e.PropertyName == nameof(HotkeyWarningMessage))
            {
                OnPropertyChanged(nameof(IsHotkeyWarningVisible));
            }
        }

        /// <summary>
        /// Occurs when the validation errors have changed for a property or for the entire object.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets a value that indicates whether the entity has validation errors.
        /// </summary>
        public bool HasErrors => !string.IsNullOrEmpty(_error);

        /// <summary>
        /// Gets the validation errors for a specified property or for the entire entity.                
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return new List<string> { _error };
        }

        private string _error;
        public string Error
        {
            get => _error;
            set
            {
                if (_error != value)
                {
                    _error = value;
                    OnPropertyChanged(nameof(HasErrors));
                    OnPropertyChanged(nameof(Error));
                    OnErrorsChanged();
                }
            }
        }

        public void OnErrorsChanged()
        {
            // Errors are always reported against RuleName, since it is the only property whose
            // errors are collected.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(RuleName)));
        }

        /// <summary>
        /// Adds new action view model to the action set.
        /// </summary>
        internal void AddNewAction()
        {
            ActionSet.Add(new ActionViewModel(this));
            // The new action becomes the selection so the user can edit it right away.
            SelectedAction = ActionSet.Last();
        }

        /// <summary>
        /// Removes current selected action from the action set.
        /// </summary>
        internal void DeleteSelectedAction()
        {
            if (SelectedAction == null)
                return;

            ActionSet.Remove(SelectedAction);
            // The removed action must not stay selected.
            SelectedAction = null;
        }

        /// <summary>
        /// Clears all filters for a current rule from UI and do not modify the Cordage rule.
        /// </summary>
        public void Clear()
        {
            // These setters also clear the selected views and actions through the change handler,
            // before the collections are cleared explicitly.
            SelectedRuleTrigger = RuleTriggerViewModel.ManualTrigger;
            SelectedRuleType = RuleTypeViewModel.itemRuleType;
            FilterSet.Clear();
            ActionSet.Clear();
            ClearDiff();
        }

        /// <summary>
        /// Load Automation Rule data into a rule editor.
        /// </summary>
        protected virtual void LoadRule(RuleViewModel ruleItem)
        {
            // No selection, or a rule no longer known to the manager, resets the editor instead of
            // leaving the previous rule's data on screen.
            if (ruleItem == null)
            {
                Clear();
                return;
            }

            OnPropertyChanged(nameof(RuleName));
            AutomationRule rule = AutomationRuleManager.getInstance().getRuleByUUID(ruleItem.UUID);
            if (rule == null)
            {
                Clear();
                return;
            }

            var builder = new AutomationRuleBuilder();
            builder.loadRule(rule.getJSONObject().ToString(), rule.getUUID());

            RestoreRuleUUID(builder);
            RestoreRuleName(builder);
            RestoreRuleHotkey(builder);
            // Setting the trigger raises a change that clears SelectedRuleViews. It must therefore
            // run before RestoreAllFilters, or the restored views would be wiped.
            RestoreRuleTrigger(builder);
            // Setting the type raises a change that clears ActionSet. It must therefore run before
            // RestoreAllActions.
            RestoreRuleType(builder);
            RestoreAllFilters(builder);
            RestoreAllActions(builder);

            Enabled = builder.getRuleEnabled();
            // The restore setters above mark fields as changed. Resetting the baseline here keeps
            // a freshly loaded rule from counting as dirty, which would otherwise trigger an
            // auto-save on the next selection.
            ClearDiff();
        }

        /// <summary>
        /// Set rule UUID from the rule builder.
        /// </summary>
        private void RestoreRuleUUID(AutomationRuleBuilder builder)
        {
            RuleUUID = builder.getRuleUUID();
        }

        /// <summary>
        /// Set rule name from the rule builder.
        /// </summary>
        private void RestoreRuleName(AutomationRuleBuilder builder)
        {
            RuleName = builder.getRuleName();
        }

        /// <summary>
        /// Set rule hotkey from the rule builder.
        /// </summary>
        private void RestoreRuleHotkey(AutomationRuleBuilder builder)
        {
            Hotkey = builder.getHotkey();
        }

        /// <summary>
        /// Set rule trigger from the rule builder.
        /// </summary>
        private void RestoreRuleTrigger(AutomationRuleBuilder builder)
        {
            SelectedRuleTrigger = (RuleTriggerViewModel)builder.getTrigger();
        }

        /// <summary>
        /// Set rule type from other rule builder's data.
        /// </summary>
        private void RestoreRuleType(AutomationRuleBuilder builder)
        {
            // Item actions take priority over box actions. A rule with neither, including a rule
            // with no actions, is treated as an order rule.
            var actions = builder.getActions().ToNativeList();

            if (actions.Any(action => action is ItemAction))
            {
                SelectedRuleType = RuleTypeViewModel.itemRuleType;
                return;
            }

            if (actions.Any(action => action is BoxAction))
            {
                SelectedRuleType = RuleTypeViewModel.boxRuleType;
                return;
            }

            SelectedRuleType = RuleTypeViewModel.orderRuleType;
        }

        /// <summary>
        /// Fill filter view models collection from the rule builder.
        /// </summary>
        private void RestoreAllFilters(AutomationRuleBuilder ruleBuilder)
        {
            // Setting this to true also clears SelectedRuleViews through the change handler, but
            // only if the value actually changes. The explicit Clear below covers the case where
            // it was already true.
            IsViewsListIgnored = true;
            SelectedRuleViews.Clear();
            FilterSet.Clear();

            var ruleFilters = ruleBuilder.getFilters().ToNativeList();
            // With no filters, views stay ignored and the view list is not re-notified.
            if (!ruleFilters.Any())
                return;

            ruleFilters.ForEach(RestoreFilter);
            // Re-raised so the checkboxes pick up the restored view selection.
            OnPropertyChanged(nameof(RuleViewsList));
        }

        /// <summary>
        /// Restore filter structure from the rule builder.
        /// </summary>
        private void RestoreFilter(Filter filter)
        {
            if (filter is ViewRelationOrderFilter voFilter)
            {
                voFilter.getViewUrls().ToNativeList().ForEach(v => SelectedRuleViews.Add(v));
                // View filters accumulate. Views stay ignored only while no URL at all has been
                // restored from any view filter.
                IsViewsListIgnored = !SelectedRuleViews.Any();
            }
            else
                FilterSet.Add(new FilterViewModel(filter));
        }

        /// <summary>
        /// Restore all actions from the rule builder.
        /// </summary>
        private void RestoreAllActions(AutomationRuleBuilder ruleBuilder)
        {
            ActionSet.Clear();

            var actions = ruleBuilder.getActions().ToNativeList();
            if (!actions.Any())
                return;

            actions.ForEach(action => RestoreAction(action));
        }

        /// <summary>
        /// Restore single action from the rule builder.
        /// </summary>
        private void RestoreAction(Action action)
        {
            ActionSet.Add(new ActionViewModel(this, action));
        }

        /// <summary>
        /// Saves rule UI data into the automation rule.
        /// </summary>
        public virtual void Save()
        {
            // Without a rule there is nothing to save into, so validation is skipped as well.
            if (RuleItem == null) return;

            // Errors from the previous attempt are cleared first, so only current problems are
            // shown and can block the save.
            ClearErrors();

            var builder = new AutomationRuleBuilder();

            ValidateRuleName();

            // Single "|" rather than "||" is deliberate. Every filter and every action is
            // converted even when the name is invalid, so each one gets its own error message in a
            // single pass. Nothing is written to the builder's rule unless all three checks pass.
            if (HasErrors | !SaveAllFilters(builder) | !SaveAllActions(builder))
                return;

            SaveRuleUUID(builder);

            builder.setRuleName(RuleName);
            builder.setHotkey(Hotkey);
            builder.setRuleEnabled(Enabled);
            SaveTrigger(builder);
            builder.setRuleDescription(Description);

            AutomationRule rule = builder.getRule();
            AutomationRuleManager.getInstance().saveRule(rule);
            // The rule manager's change is followed by a settings save, so the rule is persisted
            // immediately.
            Settings7.Instance.Save();

            // The baseline is reset only after a successful save. A failed validation returns
            // earlier and leaves the editor dirty.
            ClearDiff();
        }

        /// <summary>
        /// Clear error fields recursively for all rule editor's filters and actions.
        /// </summary>
        private void ClearErrors()
        {
            Error = null;
            ClearFilterErrors();
            ClearActionErrors();
        }

        /// <summary>
        /// Clear error fields recursively for all rule editor's filters.
        /// </summary>
        private void ClearFilterErrors()
        {
            FilterSet.ToList().ForEach(f => f.ClearErrors());
        }

        /// <summary>
        /// Clear error fields recursively for all rule editor's actions.
        /// </summary>
        private void ClearActionErrors()
        {
            ActionSet.ToList().ForEach(a => a.ClearErrors());
        }

        /// <summary>
        /// Save rule UUID into rule builder.
        /// </summary>
        private void SaveRuleUUID(AutomationRuleBuilder builder)
        {
            builder.setRuleUUID(RuleUUID);
        }

        /// <summary>
        /// Save rule trigger into rule builder.
        /// </summary>
        private void SaveTrigger(AutomationRuleBuilder builder)
        {
            builder.addTrigger(SelectedRuleTrigger.GetCordageTrigger());
        }

        /// <summary>
        /// Saves filters from an automation filter collection view to an automation rule instance.
        /// </summary>
        public bool SaveAllFilters(AutomationRuleBuilder builder)
        {
            bool savedSuccessfully = true;

            foreach (FilterViewModel f in FilterSet)
            {
                // "&=" does not short-circuit, so every filter is still converted and can report
                // its own error after an earlier one fails.
                savedSuccessfully &= SaveFilter(builder, f);
            }

            // The view filter is written only when the current trigger shows the views list and
            // the user has not chosen to ignore views.
            if (IsViewsListSupported && !IsViewsListIgnored)
            {
                savedSuccessfully &= SaveViewRelationFilter(builder);
            }

            return savedSuccessfully;
        }

        /// <summary>
        /// Save single filter into rule builder.
        /// </summary>
        private bool SaveFilter(AutomationRuleBuilder builder, FilterViewModel f)
        {
            try
            {
                if (!f.TryToConvertToCordageFilter(out Filter filter))
                    return false;

                builder.addFilter(filter);
                return true;
            }
            catch (InvalidValueException ex)
            {
                f.Error = ex.getMessage();
                return false;
            }
        }

        /// <summary>
        /// Save rule view filter into a rule builder.
        /// </summary>
        private bool SaveViewRelationFilter(AutomationRuleBuilder builder)
        {
            try
            {
                // Checked views are joined with commas, for example "a,b". With nothing checked
                // the value is an empty string. Checked state comes from SelectedRuleViews,
                // because RuleViewsList builds new items on each call.
                var views = string.Join(",", RuleViewsList.Where(x => x.IsChecked).Select(x => x.Value));

                var filter =
                    AutomationRuleBuilder.makeStringFilter(ViewRelationOrderFilter.META.getName(), StringOperator.EQ, views)
                        as Filter;

                if (filter != null)
                {
                    builder.addFilter(filter);
                }

                return true;
            }
            catch (InvalidValueException)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves actions from an automation action collection view to an automation rule instance.
        /// </summary>
        public bool SaveAllActions(AutomationRuleBuilder builder)
        {
            bool savedSuccessfully = true;

            foreach (ActionViewModel a in ActionSet)
            {
                savedSuccessfully &= SaveAction(builder, a);
            }

            return savedSuccessfully;
        }

        /// <summary>
        /// Save rule action into a rule builder.
        /// </summary>
        private bool SaveAction(AutomationRuleBuilder builder, ActionViewModel a)
        {
            try
            {
                Action action = null;

                if (a.IsTagsAction)
                {
                    action = CreateTagsOrderAction(a.SelectedTagsCommand, a.GetSelectedTokensString());
                }
                else if (a.IsCommandSupported)
                {
                    // Only the Set command carries the typed text. The Clear command is saved
                    // with an empty value.
                    action = CreateAutomationRuleBuilderAction(SelectedRuleType.Type, a.SelectedAction,
                        a.SelectedCommand == ReadyShipper.Enumerators.ActionRuleCommand.Set ? (a.TextValue ?? string.Empty) : string.Empty);
                }
                else
                {
                    var value = a.GetActionValue();
                    action = CreateAutomationRuleBuilderAction(SelectedRuleType.Type, a.SelectedAction, value ?? string.Empty);
                }

                if (action != null)
                {
                    builder.addAction(action);
                }

                return true;
            }
            catch (InvalidValueException ex)
            {
                a.Error = ex.getMessage();
                return false;
            }
        }

        /// <summary>
        /// Convert a rule step and action value to an Automation Builder action. Return `null` if a specified
        /// action cannot be added for a rule.
        /// </summary>
        private Action CreateAutomationRuleBuilderAction(RuleType ruleType, StepValueItem action, string value)
        {
            // An action that is not valid for the current rule type yields null. SaveAction then
            // leaves it out and still reports success.
            if (!ActionViewModel.ValidateRuleStep(ruleType, action))
            {
                return null;
            }

            return AutomationRuleBuilder.makeAction(action.Name, value);
        }

        /// <summary>
        /// Convert a rule step and action value to an Automation Builder tags action.
        /// </summary>
        private Action CreateTagsOrderAction(SetTagsOrderAction.ActionCommand command, string value)
        {
            return new SetTagsOrderAction(command, value);
        }

        /// <summary>
        /// Validates rule name.
        /// </summary>
        private void ValidateRuleName()
        {
            ValidationContext context = new ValidationContext(this, serviceProvider: null, items: null);
            List<ValidationResult> errors = new List<ValidationResult>();
            // All annotated properties are validated, but only errors for RuleName are kept. Error
            // holds a single string, so if there are several errors the last one wins.
            Validator.TryValidateObject(this, context, errors, validateAllProperties: true);

            errors.Where(v => v.MemberNames.Contains(nameof(RuleName))).ToList().ForEach(v => AddValidationError(v.ErrorMessage));
            // Raised even if the value did not change, so bound views re-query the error state
            // after each validation.
            OnPropertyChanged(nameof(HasErrors));
        }

        /// <summary>
        /// Prints out a given validation error.
        /// </summary>
        private void AddValidationError(string errorMessage)
        {
            Error = errorMessage;
        }

        private List<CheckListValueItem> GetAvailableRuleViews()
        {
            var options = OrderViews?.
                Where(x => x.ShouldShow == true).
                Select(x => new CheckListValueItem(x.Url, x.Title, SelectedRuleViews.Contains(x.Url))).
                ToList() ?? new List<CheckListValueItem>();

            // Each call builds fresh items and subscribes to them, so check changes reach
            // SelectedRuleViews for whichever list the view is currently bound to.
            options.ForEach(item => item.PropertyChanged += RuleViewItem_PropertyChanged);

            return options;
        }

        private void RuleViewItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(CheckListValueItem.IsChecked) || !(sender is CheckListValueItem viewItem))
                return;

            if (viewItem.IsChecked)
                SelectedRuleViews.Add(viewItem.Value);
            else
                SelectedRuleViews.Remove(viewItem.Value);

            // Any check or uncheck turns off "ignore views", even when it unchecks the last view.
            IsViewsListIgnored = false;
        }

        public void RemoveFilter(FilterViewModel fvm)
        {
            // Walks up the tree and removes each group that becomes empty. For example, removing
            // the only child of a group nested in a top-level group removes all three. The walk
            // stops at the first ancestor that still has children, or at the top-level list.
            while (true)
            {
                FilterViewModel parent = fvm.Parent;
                if (parent == null)
                {
                    FilterSet.Remove(fvm);
                    break;
                }

                parent.Childs.Remove(fvm);
                fvm.Parent = null;
                if (parent.Childs.Count > 0)
                    break;
                fvm = parent;
            }
        }

        public FilterViewModel AddNewFilterTo(FilterViewModel fvm)
        {
            // Every new filter starts as "shipping status equals unfulfilled" until the user edits
            // it.
            var result = new FilterViewModel(new ShippingStatusOrderFilter(StringOperator.EQ, ShippingStatus.UNFULFILLED));

            if (fvm == null)
            {
                FilterSet.Add(result);
            }
            else
            {
                fvm.Childs.Add(result);
                // The parent link is what RemoveFilter follows to prune empty groups, so it must
                // be set for every nested filter.
                result.Parent = fvm;
            }

            return result;
        }

        private static List<string> AvailableShipVias => GetAvailableShipVias();

        public static List<string> GetAvailableShipVias()
        {
            // The carrier list depends on the default ship-from country.
            return Shippers.GetDefaultCompanies(DefaultShipFrom.Instance.GetCountry()).Values.ToList();
        }

        public static List<string> AvailableShipTypes => GetAvailableShipTypes();

        public static List<string> GetAvailableShipTypes()
        {
            var result = Enumerable.Empty<string>();
            foreach (var shipVia in AvailableShipVias)
            {
                // Carriers without a primary shipping module contribute no ship types.
                var primaryShippingModuleOpt = CoreShipHandler.getPrimaryShippingModuleFor(DBString.of(shipVia));
                if (primaryShippingModuleOpt != null)
                {
                    // Union removes ship types shared by several carriers.
                    result = result.Union(ShipType.toDisplayStrings(primaryShippingModuleOpt.getAllShipTypes()));
                }
            }

            // Sorted with the default string comparison and rebuilt on every access.
            return result.OrderBy(s => s).ToList();
        }

        private ObservableCollection<OrderViewFolder> orderViews;
    }
}
