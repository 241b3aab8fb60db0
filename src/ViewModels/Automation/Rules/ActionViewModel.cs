/*
 * Backs one action row in a rule editor. The user picks an action step from a list that depends on
 * the parent editor's selected rule type, then gives it a value as free text, a combo choice, a
 * yes/no flag, or a tag list with an add/set/remove command. Setters only store values and raise
 * notifications. The object listens to its own PropertyChanged and does the cascading work there:
 * picking the first combo entry, clearing tags, resetting the command, and reformatting weight,
 * money and length text. Some combo lists read other rows in the parent's ActionSet, so ship types
 * and Asendia incoterms follow the ship via and ship type chosen elsewhere in the same rule.
 * Validation state is a single error string exposed through INotifyDataErrorInfo.
 */
using com.nortetor.cordage.asendia;
using com.nortetor.cordage.automation.step;
using com.nortetor.cordage.fedex;
using com.nortetor.cordage.insurance;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.plugins.automation.wizard;
using com.nortetor.cordage.plugins.automation.wizard.action;
using com.nortetor.cordage.plugins.automation.wizard.action.box;
using com.nortetor.cordage.plugins.automation.wizard.action.item;
using com.nortetor.cordage.plugins.automation.wizard.action.order;
using com.nortetor.cordage.plugins.automation.wizard.action.order.asendia;
using com.nortetor.cordage.plugins.automation.wizard.action.order.easypost;
using com.nortetor.cordage.plugins.automation.wizard.action.order.fedex;
using com.nortetor.cordage.plugins.automation.wizard.action.order.ups;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.templateengine.model;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.cordage.util.dbtypes.storage;
using ReadyShipper.Annotations;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.PropertyNotifiers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ReadyShipper.ViewModels.Automation.Rules.Enumerators;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    public class ActionViewModel : PropertyNotifier, INotifyDataErrorInfo
    {
        /// <summary>
        /// Tag commands offered to the view; ADD is also the starting value of SelectedTagsCommand
        /// and the value it is reset to whenever IsTagsAction is re-raised.
        /// </summary>
        public List<SetTagsOrderAction.ActionCommand> TagsActionCommands { get; } = new List<SetTagsOrderAction.ActionCommand>
            {SetTagsOrderAction.ActionCommand.ADD, SetTagsOrderAction.ActionCommand.SET, SetTagsOrderAction.ActionCommand.REMOVE};

        /// <summary>
        /// Shown only when IsCommandSupported; choosing Clear empties TextValue through
        /// ActionViewModel_PropertyChanged.
        /// </summary>
        public List<ActionRuleCommand> ActionCommands { get; } = new List<ActionRuleCommand>
            {ActionRuleCommand.Set, ActionRuleCommand.Clear};

        /// <summary>
        /// Static caches shared by every instance, each filled on the first read of the matching
        /// Available*Actions property.
        /// </summary>
        private static List<StepValueItem> _availableOrderActions;
        private static List<StepValueItem> _availableBoxActions;
        private static List<StepValueItem> _availableItemActions;

        private readonly RuleEditorViewModel _editorViewModel;

        /// <summary>
        /// The ?? assignment builds each list once, and every later read returns that same list
        /// instance.
        /// </summary>
        public static List<StepValueItem> AvailableOrderActions => _availableOrderActions ?? (_availableOrderActions = LoadAvailableOrderActions());
        public static List<StepValueItem> AvailableBoxActions => _availableBoxActions ?? (_availableBoxActions = LoadAvailableBoxActions());
        public static List<StepValueItem> AvailableItemActions => _availableItemActions ?? (_availableItemActions = LoadAvailableItemActions());

        private static List<StepValueItem> LoadAvailableOrderActions()
        {
            // Wraps each step class from the builder in a StepValueItem and sorts by DisplayName,
            // so the picker shows actions alphabetically.
            return UtilsHelper.ToNativeList(AutomationRuleBuilder.availableOrderActions, stepClazz => new StepValueItem(stepClazz))
                .OrderBy(svi => svi.DisplayName).ToList();
        }

        private static List<StepValueItem> LoadAvailableBoxActions()
        {
            return UtilsHelper.ToNativeList(AutomationRuleBuilder.availableBoxActions, stepClazz => new StepValueItem(stepClazz))
                .OrderBy(svi => svi.DisplayName).ToList();
        }

        private static List<StepValueItem> LoadAvailableItemActions()
        {
            return UtilsHelper.ToNativeList(AutomationRuleBuilder.availableItemActions, stepClazz => new StepValueItem(stepClazz))
                .OrderBy(svi => svi.DisplayName).ToList();
        }

        /// <summary>
        /// Checks only the list that matches ruleType, so a box action tested against
        /// RuleType.Order returns false; any other rule type also returns false. Membership relies
        /// on StepValueItem equality.
        /// </summary>
        public static bool ContainsAction(RuleType ruleType, StepValueItem stepValueItem)
        {
            if (stepValueItem == null)
            {
                return false;
            }
            return (ruleType == RuleType.Order && AvailableOrderActions.Contains(stepValueItem))
                   || (ruleType == RuleType.Box && AvailableBoxActions.Contains(stepValueItem))
                   || (ruleType == RuleType.Item && AvailableItemActions.Contains(stepValueItem));
        }

        /// <summary>
        /// Same test as ContainsAction; the TextValue branch of ActionViewModel_PropertyChanged
        /// calls both with the same arguments.
        /// </summary>
        public static bool ValidateRuleStep(RuleType ruleType, StepValueItem stepValueItem)
        {
            if (stepValueItem == null)
            {
                return false;
            }

            return (ruleType == RuleType.Order && AvailableOrderActions.Contains(stepValueItem))
                   || (ruleType == RuleType.Box && AvailableBoxActions.Contains(stepValueItem))
                   || (ruleType == RuleType.Item && AvailableItemActions.Contains(stepValueItem));
        }

        StepValueItem _selectedAction;

        [CanBeDirty]
        public StepValueItem SelectedAction
        {
            get { return _selectedAction; }
            set
            {
                // Reassigning the current item raises nothing, so none of the resets in
                // ActionViewModel_PropertyChanged run.
                if (Equals(_selectedAction, value))
                {
                    return;
                }

                _selectedAction = value;
                // Once the constructor has attached the self-handler, raising IsCommandSupported,
                // IsMultiChoiceAction and IsTagsAction here already resets SelectedCommand, the
                // value and the tags. The final SelectedAction notification makes the handler
                // raise them again, so those resets run twice.
                OnPropertyChanged(nameof(IsShipAction));
                OnPropertyChanged(nameof(IsPrintAction));
                OnPropertyChanged(nameof(IsCommandSupported));
                OnPropertyChanged(nameof(ActionComboValueList)); // Should be called before IsMultiChoiceAction
                OnPropertyChanged(nameof(IsMultiChoiceAction));
                OnPropertyChanged(nameof(DisplayValue));
                OnPropertyChanged(nameof(ShouldShowInfoButton));
                OnPropertyChanged(nameof(IsBooleanAction));
                OnPropertyChanged(nameof(IsTagsAction));
                OnPropertyChanged(nameof(SelectedAction));
            }
        }

        /// <summary>
        /// No value is stored; each read re-evaluates the parent's SelectedRuleType through
        /// LoadAvailableActions.
        /// </summary>
        public List<StepValueItem> AvailableActions
        {
            get { return LoadAvailableActions(); }
        }

        public bool IsShipAction
        {
            // False when no action is selected; the same null fallback applies to IsPrintAction,
            // IsBooleanAction and IsTagsAction.
            get { return SelectedAction?.CheckIfImplements<ShipOrderAction>() ?? false; }
        }

        public bool IsPrintAction
        {
            get { return SelectedAction?.CheckIfImplements<PrintOrderAction>() ?? false; }
        }

        public string DisplayValue
        {
            get
            {
                // Order of precedence is combo, tags, boolean, then text. For example, a tags
                // action with tokens "a" and "b" shows "a, b" whatever TextValue holds.
                if (IsMultiChoiceAction)
                {
                    return ActionComboValue?.DisplayValue;
                }

                if (IsTagsAction)
                {
                    return GetSelectedTokensString();
                }

                if (IsBooleanAction)
                {
                    return BooleanDisplayValue;
                }

                return TextValue;
            }
        }

        /// <summary>
        /// Starts as an empty string, not null; the reformatting branch also writes back
        /// string.Empty rather than null.
        /// </summary>
        string _textValue = string.Empty;

        [CanBeDirty]
        public string TextValue
        {
            get { return _textValue; }
            set
            {
                // Ordinal comparison means a change in letter case alone, such as "true" to
                // "True", counts as a change and raises notifications.
                if (string.Equals(_textValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _textValue = value;
                OnPropertyChanged(nameof(DisplayValue));
                OnPropertyChanged(nameof(BooleanValue));
                OnPropertyChanged(nameof(BooleanDisplayValue));
                OnPropertyChanged(nameof(TextValue));
            }
        }

        ComboValueItem _actionComboValue;

        [CanBeDirty]
        public ComboValueItem ActionComboValue
        {
            get { return _actionComboValue; }
            set
            {
                // Uses ComboValueItem's own equality, so how a new item with the same contents
                // compares depends on that type.
                if (EqualityComparer<ComboValueItem>.Default.Equals(_actionComboValue, value))
                {
                    return;
                }

                _actionComboValue = value;
                OnPropertyChanged(nameof(DisplayValue));
                OnPropertyChanged(nameof(ActionComboValueList));
                OnPropertyChanged(nameof(ActionComboValue));
            }
        }

        public bool BooleanValue
        {
            // Only text that bool.TryParse reads as true gives true; an empty string, "yes" or "1"
            // all give false, while "TRUE" gives true.
            get { return bool.TryParse(TextValue, out bool result) && result; }
            set
            {
                if (BooleanValue == value)
                {
                    return;
                }

                // Stores "true" or "false" in lower case. The TextValue setter already raises
                // BooleanValue, BooleanDisplayValue and DisplayValue, so the raises below repeat
                // them.
                TextValue = value.ToString().ToLower();
                OnPropertyChanged(nameof(BooleanDisplayValue));
                OnPropertyChanged(nameof(DisplayValue));
                OnPropertyChanged(nameof(BooleanValue));
            }
        }

        public string BooleanDisplayValue => BooleanValue ? "Yes" : "No";

        SetTagsOrderAction.ActionCommand _selectedTagsCommand = SetTagsOrderAction.ActionCommand.ADD;

        [CanBeDirty]
        public SetTagsOrderAction.ActionCommand SelectedTagsCommand
        {
            get { return _selectedTagsCommand; }
            set
            {
                if (Equals(_selectedTagsCommand, value))
                {
                    return;
                }

                _selectedTagsCommand = value;
                OnPropertyChanged(nameof(SelectedTagsCommand));
            }
        }

        /// <summary>
        /// DisplayValue is notified only when the whole collection is replaced; adding or removing
        /// tokens in place raises nothing from this class.
        /// </summary>
        ObservableCollection<string> _selectedTokens = new ObservableCollection<string>();

        [CanBeDirty]
        public ObservableCollection<string> SelectedTokens
        {
            get { return _selectedTokens; }
            set
            {
                // ObservableCollection compares by reference here, so assigning a new collection
                // with the same tokens still counts as a change.
                if (Equals(_selectedTokens, value))
                {
                    return;
                }

                _selectedTokens = value;
                OnPropertyChanged(nameof(DisplayValue));
                OnPropertyChanged(nameof(SelectedTokens));
            }
        }

        ActionRuleCommand _selectedCommand = ActionRuleCommand.Set;

        [CanBeDirty]
        public ActionRuleCommand SelectedCommand
        {
            get { return _selectedCommand; }
            set
            {
                if (_selectedCommand == value)
                {
                    return;
                }

                _selectedCommand = value;
                OnPropertyChanged(nameof(SelectedCommand));
            }
        }

        /// <summary>
        /// True only for the unit weight, overridden box weight, unit price and description steps,
        /// the only ones that offer the Set/Clear choice.
        /// </summary>
        public bool IsCommandSupported
        {
            get
            {
                return SelectedAction != null &&
                       (
                           SelectedAction.CheckIfImplements<SetUnitWeightItemAction>() ||
                           SelectedAction.CheckIfImplements<SetOverriddenWeightBoxAction>() ||
                           SelectedAction.CheckIfImplements<SetUnitPriceItemAction>() ||
                           SelectedAction.CheckIfImplements<SetDescriptionItemAction>()
                           );
            }
        }

        public List<ComboValueItem> ActionComboValueList
        {
            get { return GetAvailableActionComboValues(); }
        }

        /// <summary>
        /// Tests the step kinds in order and returns the list for the first that matches. A new
        /// list is built on every call, so each read of ActionComboValueList yields fresh items.
        /// Any unmatched or missing action gets an empty list.
        /// </summary>
        public List<ComboValueItem> GetAvailableActionComboValues()
        {
            if (SelectedAction == null)
                return new List<ComboValueItem>();

            // These are the same twelve kinds IsMultiChoiceProperty tests; a kind added to one and
            // not the other would show a text box without choices, or a combo with none.
            if (SelectedAction.CheckIfImplements<SetDeclaredValueBoxAction>())
                return LoadDeclaredValueCombo();

            if (SelectedAction.CheckIfImplements<SetBillingStatusOrderAction>())
                return LoadBillingStatusCombo();

            if (SelectedAction.CheckIfImplements<SetShippingStatusOrderAction>())
                return LoadShippingStatusCombo();

            if (SelectedAction.CheckIfImplements<SetUpsSimpleRateSizeOrderAction>())
                return SimpleRateType.values().Select(status => new ComboValueItem(status.getDisplayName())).ToList();

            if (SelectedAction.CheckIfImplements<SetShipViaOrderAction>())
                return LoadShipViaCombo();

            if (SelectedAction.CheckIfImplements<SetShipTypeOrderAction>())
                return LoadShipTypeCombo();

            if (SelectedAction.CheckIfImplements<SetDeliveryConfirmationBoxAction>())
                return LoadDeliveryConfirmationCombo();

            if (SelectedAction.CheckIfImplements<SetInsuranceTypeBoxAction>())
                return InsuranceType.values().Select(v => new ComboValueItem(v.getValue())).ToList();

            if (SelectedAction.CheckIfImplements<SetInsuredValueBoxAction>())
                return SetInsuredValueBoxAction.Values.values().Select(option => new ComboValueItem(option.getTemplateValue(), option.getValue())).ToList();

            if (SelectedAction.CheckIfImplements<DutiesPayorOrderAction>())
                return FedExOrder.PaymentOption.values().Select(option => new ComboValueItem(option.ToString())).ToList();

            if (SelectedAction.CheckIfImplements<AsendiaIncotermOrderAction>())
                return LoadAsendiaIncotermCombo();

            if (SelectedAction.CheckIfImplements<EasyPostIncotermOrderAction>())
                return LoadEasyPostIncotermValues();

            return new List<ComboValueItem>();
        }

        /// <summary>
        /// For combo actions this returns the chosen item's Value, or null when nothing is chosen;
        /// for every other action it returns TextValue as stored.
        /// </summary>
        public string GetActionValue()
        {
            if (IsMultiChoiceAction)
            {
                return ActionComboValue?.Value;
            }

            return TextValue;
        }

        public bool IsMultiChoiceAction
        {
            get { return IsMultiChoiceProperty(); }
        }

        public bool IsBooleanAction
        {
            // Reads the type flag from the step's Value, so it depends on the data type and not on
            // the step class.
            get { return SelectedAction?.Value.IsDBBooleanType ?? false; }
        }

        /// <summary>
        /// The info button is hidden exactly when the value is picked from a combo.
        /// </summary>
        public bool ShouldShowInfoButton { get { return !IsMultiChoiceAction; } }

        public bool IsTagsAction { get { return SelectedAction?.CheckIfImplements<SetTagsOrderAction>() ?? false; } }

        /// <summary>
        /// Subscribes to the parent before choosing the first action. The self-handler is attached
        /// only after that first selection, so it raises notifications to the view but runs none of
        /// the resets in ActionViewModel_PropertyChanged.
        /// </summary>
        public ActionViewModel(RuleEditorViewModel editorViewModel)
        {
            _editorViewModel = editorViewModel;
            _editorViewModel.PropertyChanged += EditorViewModel_PropertyChanged;

            SelectedAction = AvailableActions.FirstOrDefault();
            // Subscribe to changes in this
            PropertyChanged += ActionViewModel_PropertyChanged;
        }

        /// <summary>
        /// Chains to the base constructor first, so the self-handler is live. Setting
        /// SelectedAction therefore triggers the resets, and the stored values are assigned after
        /// it to overwrite them. Actions are matched by Name; when cordageAction is null or no name
        /// matches, SelectedAction becomes null.
        /// </summary>
        public ActionViewModel(RuleEditorViewModel editorViewModel, com.nortetor.cordage.plugins.automation.wizard.action.Action cordageAction) : this(editorViewModel)
        {
            SelectedAction = AvailableActions.FirstOrDefault(x => x.Name.Equals(cordageAction?.getName()));
            if (cordageAction != null)
            {
                // Both TextValue and ActionComboValue get the stored value whatever the action
                // kind, and GetActionValue later reads whichever applies. Setting TextValue also
                // runs the reformatting branch of the handler.
                TextValue = cordageAction.getValue();
                ActionComboValue = new ComboValueItem(cordageAction.getValue(), cordageAction.getDisplayValue());
                SelectedTagsCommand = cordageAction is SetTagsOrderAction 
                    ? ((SetTagsOrderAction)cordageAction).getCommand()
                    : SetTagsOrderAction.ActionCommand.ADD;

                // For example, "a, b ,c" becomes "a", "b", "c"; a blank value gives null, which is
                // replaced by an empty list.
                var tokens = ParseTokens(cordageAction.getValue()) ?? new List<string>();
                SelectedTokens = new ObservableCollection<string>(tokens);
            }
            // A supported action loaded with empty text is shown as Clear. For example, a unit
            // weight action stored with "" selects Clear, and the handler's write of an empty
            // TextValue then changes nothing.
            SelectedCommand = IsCommandSupported && string.IsNullOrEmpty(TextValue) 
                ? ActionRuleCommand.Clear 
                : ActionRuleCommand.Set;
            ClearDiff();
        }

        /// <summary>
        /// Returns null rather than an empty list for blank input. Empty pieces are kept, so "a,,b"
        /// gives "a", "", "b".
        /// </summary>
        public List<string> ParseTokens(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            return value.Split(',').Select(p => p.Trim()).ToList();
        }

        public string GetSelectedTokensString()
        {
            // A null SelectedTokens yields an empty string; tokens are joined with a comma and a
            // space.
            return string.Join(", ", SelectedTokens ?? new ObservableCollection<string>());
        }

        #region INotifyDataErrorInfo members

        /// <summary>
        /// One error string serves the whole row. GetErrors hands it out for TextValue,
        /// ActionComboValue and DisplayValue, even when it is null, and an empty list for any other
        /// property.
        /// </summary>
        private string _error;
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors { get { return !string.IsNullOrEmpty(_error); } }
        public IEnumerable GetErrors(string propertyName)
        {
            if ((nameof(TextValue) == propertyName) || (nameof(ActionComboValue) == propertyName) || (nameof(DisplayValue) == propertyName))
            {
                return new List<string>() { _error };
            }
            else
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Assigning the same string raises nothing; setting null clears HasErrors.
        /// </summary>
        public string Error
        {
            get { return _error; }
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

        /// <summary>
        /// ErrorsChanged is raised for DisplayValue and TextValue only, although GetErrors also
        /// answers for ActionComboValue.
        /// </summary>
        private void OnErrorsChanged()
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(DisplayValue)));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(TextValue)));
        }

        internal void ClearErrors()
        {
            Error = null;
        }
        #endregion

        #region Handle Changes to Parent ViewModel

        /// <summary>
        /// A rule type change swaps the list AvailableActions returns, but the stored
        /// SelectedAction is kept even if it is not in the new list. Re-raising SelectedAction also
        /// reaches the self-handler, which re-raises the derived flags and so resets the value,
        /// tags and command.
        /// </summary>
        private void EditorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RuleEditorViewModel.SelectedRuleType))
            {
                OnPropertyChanged(nameof(AvailableActions));
                OnPropertyChanged(nameof(SelectedAction));
            }
        }
        #endregion

        #region Handle Changes to Child ViewModel

        /// <summary>
        /// Handles this object's own notifications. Many branches call setters that raise further
        /// notifications, which re-enter this handler before the current call returns.
        /// </summary>
        private void ActionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedAction))
            {
                OnPropertyChanged(nameof(AvailableActions));
                OnPropertyChanged(nameof(IsMultiChoiceAction));
                OnPropertyChanged(nameof(IsTagsAction));
                OnPropertyChanged(nameof(IsCommandSupported));
                OnPropertyChanged(nameof(IsBooleanAction));
            }
            else if (e.PropertyName == nameof(IsMultiChoiceAction))
            {
                // A combo action gets the first entry of its list, or null when the list is empty.
                // Other actions get "true" for a boolean step, otherwise an empty string.
                if (IsMultiChoiceAction)
                {
                    ActionComboValue = ActionComboValueList.FirstOrDefault();
                }
                else
                {
                    TextValue = IsBooleanAction ? true.ToString().ToLower() : string.Empty;
                }
            }
            else if (e.PropertyName == nameof(IsTagsAction))
            {
                // Runs whether the action became or stopped being a tags action, so switching
                // actions always starts from ADD with no tokens.
                SelectedTagsCommand = SetTagsOrderAction.ActionCommand.ADD;
                SelectedTokens = new ObservableCollection<string>();
            }
            else if (e.PropertyName == nameof(IsCommandSupported))
            {
                // Any raise of IsCommandSupported, even with an unchanged result, returns the
                // command to Set.
                SelectedCommand = ActionRuleCommand.Set;
            }
            else if (e.PropertyName == nameof(SelectedCommand))
            {
                if (SelectedCommand == ActionRuleCommand.Clear)
                {
                    // Only Clear touches the text; switching back to Set leaves TextValue empty
                    // until the user types.
                    TextValue = string.Empty;
                }
            }
            else if (e.PropertyName == nameof(TextValue))
            {
                // Reformatting applies only when the selected action belongs to the list for the
                // parent's current rule type.
                if (SelectedAction != null && ContainsAction(_editorViewModel.SelectedRuleType.Type, SelectedAction))
                {
                    // Text starting with {{ or ending with }} is treated as a template and kept
                    // exactly as typed, for example "{{order.weight}}".
                    if ((TextValue?.StartsWith("{{") ?? false) || (TextValue?.EndsWith("}}") ?? false))
                    {
                        return;
                    }

                    string tempValue = TextValue;

                    if (!ValidateRuleStep(_editorViewModel.SelectedRuleType.Type, SelectedAction))
                    {
                        return;
                    }

                    // Weight, money and length text is rebuilt through the native type's ToString;
                    // any other data type keeps the typed text.
                    if (SelectedAction.Value.IsDBWeightType)
                    {
                        tempValue = new NativeDBWeight(TextValue).ToString();
                    }
                    else if (SelectedAction.Value.IsDBMoneyType)
                    {
                        tempValue = new NativeDBMoney(TextValue).ToString();
                    }
                    else if (SelectedAction.Value.IsDBLengthType)
                    {
                        tempValue = new NativeDBLength(TextValue).ToString();
                    }

                    // Writing back re-enters this handler through the TextValue setter. The cycle
                    // ends once formatting the formatted text returns the same string, because the
                    // setter's ordinal check then raises nothing.
                    TextValue = tempValue ?? string.Empty;
                }
            }
        }
        #endregion

        /// <summary>
        /// Compares the parent's selection with the two static instances by ==; anything else,
        /// including null, falls back to the order actions.
        /// </summary>
        private List<StepValueItem> LoadAvailableActions()
        {
            if (_editorViewModel.SelectedRuleType == RuleTypeViewModel.itemRuleType)
            {
                return AvailableItemActions;
            }

            if (_editorViewModel.SelectedRuleType == RuleTypeViewModel.boxRuleType)
            {
                return AvailableBoxActions;
            }

            return AvailableOrderActions;
        }

        private bool IsMultiChoiceProperty()
        {
            if (SelectedAction == null)
            {
                return false;
            }

            return SelectedAction.CheckIfImplements<SetDeclaredValueBoxAction>()
                || SelectedAction.CheckIfImplements<SetBillingStatusOrderAction>()
                || SelectedAction.CheckIfImplements<SetShippingStatusOrderAction>()
                || SelectedAction.CheckIfImplements<SetUpsSimpleRateSizeOrderAction>()
                || SelectedAction.CheckIfImplements<SetShipViaOrderAction>()
                || SelectedAction.CheckIfImplements<SetShipTypeOrderAction>()
                || SelectedAction.CheckIfImplements<SetDeliveryConfirmationBoxAction>()
                || SelectedAction.CheckIfImplements<SetInsuranceTypeBoxAction>()
                || SelectedAction.CheckIfImplements<SetInsuredValueBoxAction>()
                || SelectedAction.CheckIfImplements<DutiesPayorOrderAction>()
                || SelectedAction.CheckIfImplements<AsendiaIncotermOrderAction>()
                || SelectedAction.CheckIfImplements<EasyPostIncotermOrderAction>();
        }

        /// <summary>
        /// Uses each target's name as the stored value and its display name for the view.
        /// </summary>
        private static List<ComboValueItem> LoadDeclaredValueCombo()
        {
            return SetDeclaredValueBoxAction.Target.values().Select(status => new ComboValueItem(status.getName(), status.getDisplayName())).ToList();
        }

        /// <summary>
        /// Stores the status id as the value and shows the display name; LoadShippingStatusCombo
        /// does the same for shipping statuses.
        /// </summary>
        private List<ComboValueItem> LoadBillingStatusCombo()
        {
            return BillingStatus.values().Select(status => new ComboValueItem(status.getId(), status.getDisplayName())).ToList();
        }

        private List<ComboValueItem> LoadShippingStatusCombo()
        {
            return ShippingStatus.values().Select(status => new ComboValueItem(status.getId(), status.getDisplayName())).ToList();
        }

        /// <summary>
        /// Choices come from the parent's static list of ship vias, one item per entry.
        /// </summary>
        private List<ComboValueItem> LoadShipViaCombo()
        {
            return RuleEditorViewModel.GetAvailableShipVias().Select(i => new ComboValueItem(i)).ToList();
        }

        /// <summary>
        /// When another row in the rule sets a ship via and has a value chosen, only that ship
        /// via's types are offered; otherwise the parent's general list is used.
        /// </summary>
        private List<ComboValueItem> LoadShipTypeCombo()
        {
            var selectedShipVia = GetSelectedShipVia();
            var shipTypes = selectedShipVia != null
                ? GetShipTypesForShipVia(selectedShipVia)
                : RuleEditorViewModel.GetAvailableShipTypes();

            return shipTypes.Select(i => new ComboValueItem(i)).ToList();
        }
        
        /// <summary>
        /// Incoterms depend on the ship type chosen in another row of the same rule; when
        /// fromString returns null, the list is empty.
        /// </summary>
        private List<ComboValueItem> LoadAsendiaIncotermCombo()
        {
            var shipType = AsendiaShipType.fromString(GetSelectedShipType());
            if (shipType != null)
            {
                return UtilsHelper.ToNativeList(AsendiaIncotermType.getIncotermByShipType(shipType)).Select(v => new ComboValueItem(v.getTypeName())).ToList();
            }

            return new List<ComboValueItem>();
        }

        /// <summary>
        /// Takes the first row in the parent's ActionSet whose step is a ship type action and
        /// returns its combo Value, not its text; returns null when there is no such row.
        /// </summary>
        private string GetSelectedShipType()
        {
            var shipTypeModel = _editorViewModel.ActionSet.FirstOrDefault(model => model.SelectedAction?.CheckIfImplements<SetShipTypeOrderAction>() ?? false);

            if (shipTypeModel == null)
            {
                return null;
            }

            return shipTypeModel.ActionComboValue?.Value;
        }

        /// <summary>
        /// Only the values listed in SUPPORTED_VALUES are offered, each with its id as value and
        /// display name shown.
        /// </summary>
        private List<ComboValueItem> LoadDeliveryConfirmationCombo()
        {
            return UtilsHelper.ToNativeList(
                SetDeliveryConfirmationBoxAction.SUPPORTED_VALUES,
                (type) => new ComboValueItem(type.getId(), type.getDisplayName())
            );
        }

        /// <summary>
        /// Each EasyPost incoterm's enum name is used as the item's text.
        /// </summary>
        private List<ComboValueItem> LoadEasyPostIncotermValues()
        {
            return com.nortetor.cordage.easypost.ws.IncotermType.values().Select(x => new ComboValueItem(x.name())).ToList();
        }

        /// <summary>
        /// Returns an empty list when no primary shipping module serves the ship via. Otherwise it
        /// returns that module's ship types as display strings, sorted with the default string
        /// comparer.
        /// </summary>
        public static List<string> GetShipTypesForShipVia(string shipVia)
        {
            var finalList = new List<string>();
            var shippingModule = CoreShipHandler.getPrimaryShippingModuleFor(DBString.of(shipVia));
            if (shippingModule == null)
            {
                return finalList;
            }

            finalList.AddRange(ShipType.toDisplayStrings(shippingModule.getShipTypes(DBString.of(shipVia))));
            finalList.Sort();
            return finalList;
        }

        /// <summary>
        /// Mirrors GetSelectedShipType: the first ship via row in ActionSet wins, and its combo
        /// Value is returned, or null when there is no such row.
        /// </summary>
        private string GetSelectedShipVia()
        {
            var shipViaModel = _editorViewModel.ActionSet.FirstOrDefault(model => model.SelectedAction?.CheckIfImplements<SetShipViaOrderAction>() ?? false);

            if (shipViaModel == null)
            {
                return null;
            }

            return shipViaModel.ActionComboValue?.Value;
        }
    }
}
