/*
 * Date picker that carries a description label and an issue slot for one bound field. Once the
 * template is applied, ApplyBehaviors binds Issue through HasIssueBehaviorHelper using the path of
 * the Text binding and keeps the returned field name in ProblemField. The control also listens to
 * PropertyChanged on whichever PropertyNotifier is its data context. When a notification named
 * "Issues." plus that field arrives, it re-reads the Issue binding. Swapping the data context
 * after loading re-runs ApplyBehaviors so the issue binding follows the new object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Primitives
{
    [TemplatePart(Name = PART_TEXT_BLOCK, Type = typeof(TextBlock))]
    public class DescriptionDatePicker : DatePicker, IHasDescription, IHasIssues
    {
        private const string PART_TEXT_BLOCK = "PART_TextBlock";

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionDatePicker), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DoNotApplyIsSetProperty = DependencyProperty.Register(
            "DoNotApplyIsSet", typeof(bool), typeof(DescriptionDatePicker), new PropertyMetadata(false));

        public static readonly DependencyProperty DoNotApplyHasIssueProperty = DependencyProperty.Register(
            "DoNotApplyHasIssue", typeof(bool), typeof(DescriptionDatePicker), new PropertyMetadata(false));

        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register("Issue",
            typeof(NativeOrderIssue), typeof(DescriptionDatePicker));

        /// <summary>
        /// Template part handed to the is-set behavior; null when the template has no TextBlock
        /// named PART_TextBlock.
        /// </summary>
        private TextBlock _textBlock;

        static DescriptionDatePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionDatePicker),
                new FrameworkPropertyMetadata(typeof(DescriptionDatePicker)));
        }

        public DescriptionDatePicker()
        {
            DataContextChanged += DescriptionDatePicker_DataContextChanged;

            // Subscribes at once if a data context is already present; removing first keeps the
            // handler from being attached twice.
            if (!(DataContext is PropertyNotifier dataContext)) return;

            dataContext.PropertyChanged -= DataContext_PropertyChanged;
            dataContext.PropertyChanged += DataContext_PropertyChanged;
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public bool DoNotApplyIsSet
        {
            get => (bool) GetValue(DoNotApplyIsSetProperty);
            set => SetValue(DoNotApplyIsSetProperty, value);
        }

        public bool DoNotApplyHasIssue
        {
            get => (bool) GetValue(DoNotApplyHasIssueProperty);
            set => SetValue(DoNotApplyHasIssueProperty, value);
        }

        public NativeOrderIssue Issue
        {
            get => (NativeOrderIssue) GetValue(IssueProperty);
            set => SetValue(IssueProperty, value);
        }

        /// <summary>
        /// Field name returned by HasIssueBehaviorHelper; it stays null until the issue binding is
        /// set, or when Text is unbound. In that case only a notification named exactly "Issues."
        /// would match.
        /// </summary>
        public string ProblemField { get; private set; }

        private void DescriptionDatePicker_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyNotifier oldDataContext)
                oldDataContext.PropertyChanged -= DataContext_PropertyChanged;

            if (!(e.NewValue is PropertyNotifier newDataContext)) return;

            newDataContext.PropertyChanged -= DataContext_PropertyChanged;
            newDataContext.PropertyChanged += DataContext_PropertyChanged;

            // Re-applies only when an earlier, different context is replaced on a loaded control;
            // the first assignment is picked up by OnApplyTemplate instead.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The Issue binding's path is the data context or its parent object, and that path
            // does not change when an issue changes. The target is therefore refreshed by hand so
            // the converter runs again.
            if (e.PropertyName != $"Issues.{ProblemField}") return;
            GetBindingExpression(IssueProperty)?.UpdateTarget();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _textBlock = Template.FindName(PART_TEXT_BLOCK, this) as TextBlock;

            ApplyBehaviors();
        }

        public void ApplyBehaviors()
        {
            // DoNotApplyIsSet and DoNotApplyHasIssue are read only here, so changing them later
            // does not undo a binding already set.
            if (!DoNotApplyIsSet)
                IsSetBehaviorHelper.ApplyIsSetForControlProperty(this, SelectedDateProperty, _textBlock,
                    FontWeightProperty);

            if (!DoNotApplyHasIssue)
                ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(this, TextProperty, IssueProperty,
                    DataContext_PropertyChanged);
        }
    }
}
