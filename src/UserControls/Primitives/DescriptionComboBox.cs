/*
 * Gives a combo box the same issue and is-set handling as the inspector's check box. Once the
 * template is applied, it finds which value property is bound: SelectedValue, or else
 * SelectedItem. That property drives the bold font weight and the Issue binding, and the returned
 * field name is stored in ProblemField. While the DataContext is a PropertyNotifier,
 * "Issues.<field>" notifications make the Issue binding re-read its source. IsLoadingIndicator is
 * a plain flag, not tied to this logic.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Inspector.CustomControls;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Primitives
{
    /// <summary>
    /// Combo box of the inspector and the settings. Its text turns bold once the bound value is
    /// set, and Issue follows the issue of the field that SelectedValue (or else SelectedItem) is
    /// bound to.
    /// </summary>
    public class DescriptionComboBox : ComboBox, IHasDescription, IHasIssues
    {
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionComboBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register("Issue",
            typeof(NativeOrderIssue), typeof(DescriptionComboBox), new PropertyMetadata(DescriptionExpander.OnFieldIssueChanged));

        /// <summary>
        /// True while the choices are being loaded (e.g. rates for ship types).
        /// </summary>
        public static readonly DependencyProperty IsLoadingIndicatorProperty = DependencyProperty.Register("IsLoadingIndicator",
            typeof(bool), typeof(DescriptionComboBox), new PropertyMetadata(false));

        public DescriptionComboBox()
        {
            DataContextChanged += DescriptionComboBox_DataContextChanged;
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public NativeOrderIssue Issue
        {
            get => (NativeOrderIssue) GetValue(IssueProperty);
            set => SetValue(IssueProperty, value);
        }

        public bool IsLoadingIndicator
        {
            get => (bool) GetValue(IsLoadingIndicatorProperty);
            set => SetValue(IsLoadingIndicatorProperty, value);
        }

        public string ProblemField { get; private set; }

        /// <summary>
        /// Detaches from the old notifier before anything else, so a replaced context no longer
        /// updates this box.
        /// </summary>
        private void DescriptionComboBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyNotifier oldDataContext)
                oldDataContext.PropertyChanged -= DataContext_PropertyChanged;

            // A DataContext that is not a PropertyNotifier, or null, ends here with no listener
            // and no behavior reapplied.
            if (!(e.NewValue is PropertyNotifier newDataContext)) return;

            newDataContext.PropertyChanged -= DataContext_PropertyChanged;
            // Removing first means a repeated set of the same notifier never leaves two handlers
            // attached.
            newDataContext.PropertyChanged += DataContext_PropertyChanged;

            // Before load, OnApplyTemplate applies the behaviors. After load, a swap between two
            // different contexts reapplies them so the bindings follow the new source.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ProblemField comes from ApplyBehaviors. Any other property name, or another field's
            // issue, is ignored.
            if (e.PropertyName != $"Issues.{ProblemField}") return;
            GetBindingExpression(IssueProperty)?.UpdateTarget();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ApplyBehaviors();
        }

        public void ApplyBehaviors()
        {
            // A combo bound by SelectedValue uses that; one bound only by SelectedItem, or not
            // bound at all, falls back to SelectedItem.
            var valueProperty = GetBindingExpression(SelectedValueProperty) != null ? SelectedValueProperty : SelectedItemProperty;

            IsSetBehaviorHelper.ApplyIsSetForControlProperty(this, valueProperty, this, FontWeightProperty);

            // The chosen value property decides which field's issue is tracked; the returned name
            // feeds the filter in DataContext_PropertyChanged.
            ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(this, valueProperty, IssueProperty,
                DataContext_PropertyChanged);
        }
    }
}
