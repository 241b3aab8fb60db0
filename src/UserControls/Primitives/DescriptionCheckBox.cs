/*
 * Keeps a check box in step with its view model's issues. The template, once applied, binds the
 * bold look to IsChecked and binds Issue to the field behind IsChecked. The helper returns that
 * field's name, which is kept in ProblemField. Whenever the DataContext is a PropertyNotifier, the
 * box listens for "Issues.<field>" notifications and pulls the Issue binding again.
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
    /// Check box of the inspector. Its text turns bold once the bound value is set, and Issue
    /// follows the issue of the field that IsChecked is bound to.
    /// </summary>
    public class DescriptionCheckBox : CheckBox, IHasDescription, IHasIssues
    {
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionCheckBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register("Issue",
            typeof(NativeOrderIssue), typeof(DescriptionCheckBox), new PropertyMetadata(DescriptionExpander.OnFieldIssueChanged));

        public DescriptionCheckBox()
        {
            DataContextChanged += DescriptionCheckBox_DataContextChanged;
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

        public string ProblemField { get; private set; }

        /// <summary>
        /// Moves the listener from the old notifier to the new one. A DataContext that is not a
        /// PropertyNotifier leaves the box without a listener.
        /// </summary>
        private void DescriptionCheckBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyNotifier oldDataContext)
                oldDataContext.PropertyChanged -= DataContext_PropertyChanged;

            if (!(e.NewValue is PropertyNotifier newDataContext)) return;

            // Removing before adding keeps one subscription even if the handler is already
            // attached to this notifier.
            newDataContext.PropertyChanged -= DataContext_PropertyChanged;
            newDataContext.PropertyChanged += DataContext_PropertyChanged;

            // The first application comes from OnApplyTemplate. This call covers later swaps from
            // one context to another, after load, when the bound field may differ.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the issue of this box's field. For example, ProblemField
            // "UpsOnCallPickupFloor" matches "Issues.UpsOnCallPickupFloor" only.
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
            IsSetBehaviorHelper.ApplyIsSetForControlProperty(this, IsCheckedProperty, this, FontWeightProperty);

            // The field name returned here is what DataContext_PropertyChanged compares against.
            ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(this, IsCheckedProperty, IssueProperty,
                DataContext_PropertyChanged);
        }
    }
}
