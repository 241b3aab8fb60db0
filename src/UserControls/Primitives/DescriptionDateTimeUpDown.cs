/*
 * Xceed date-time up-down with a description label and an issue slot, wired the same way as the
 * date picker. After the template is applied, ApplyBehaviors binds Issue from the path of the Text
 * binding and keeps the field name in ProblemField. The control refreshes Issue when its data
 * context reports a matching "Issues." change. Unlike the date picker it has no switch to turn off
 * the is-set behavior, which always runs against Value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Primitives
{
    [TemplatePart(Name = PART_TEXT_BLOCK, Type = typeof(TextBlock))]
    public class DescriptionDateTimeUpDown : DateTimeUpDown, IHasDescription, IHasIssues
    {
        private const string PART_TEXT_BLOCK = "PART_TextBlock";

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionDateTimeUpDown), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DoNotApplyHasIssueProperty = DependencyProperty.Register(
            "DoNotApplyHasIssue", typeof(bool), typeof(DescriptionDateTimeUpDown), new PropertyMetadata(false));

        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register("Issue",
            typeof(NativeOrderIssue), typeof(DescriptionDateTimeUpDown));

        private TextBlock _textBlock;

        static DescriptionDateTimeUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionDateTimeUpDown),
                new FrameworkPropertyMetadata(typeof(DescriptionDateTimeUpDown)));
        }

        public DescriptionDateTimeUpDown()
        {
            // The context-change handler is attached before the data context check so later swaps
            // are tracked; an existing context is subscribed right away, with a removal first to
            // avoid doubles.
            DataContextChanged += DescriptionDateTimeUpDown_DataContextChanged;

            if (!(DataContext is PropertyNotifier dataContext)) return;

            dataContext.PropertyChanged -= DataContext_PropertyChanged;
            dataContext.PropertyChanged += DataContext_PropertyChanged;
        }

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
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

        public string ProblemField { get; private set; }

        private void DescriptionDateTimeUpDown_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyNotifier oldDataContext)
                oldDataContext.PropertyChanged -= DataContext_PropertyChanged;

            // A new context that is not a PropertyNotifier is left unsubscribed and does not
            // re-bind.
            if (!(e.NewValue is PropertyNotifier newDataContext)) return;

            newDataContext.PropertyChanged -= DataContext_PropertyChanged;
            newDataContext.PropertyChanged += DataContext_PropertyChanged;

            // Only a replaced, different context on a loaded control re-binds; the first context
            // is handled by OnApplyTemplate.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches the qualified name, e.g. "Issues.ShipDate" for a ProblemField of "ShipDate";
            // UpdateTarget re-runs the converter because the binding path itself did not change.
            if (e.PropertyName != $"Issues.{ProblemField}") return;
            GetBindingExpression(IssueProperty)?.UpdateTarget();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as cast leaves _textBlock null when the template has no TextBlock under that
            // name.
            _textBlock = Template.FindName(PART_TEXT_BLOCK, this) as TextBlock;

            ApplyBehaviors();
        }

        public void ApplyBehaviors()
        {
            // Is-set is keyed on Value while the issue binding is keyed on Text, so the Text
            // binding's path decides which field's issue is shown.
            IsSetBehaviorHelper.ApplyIsSetForControlProperty(this, UpDownBase<DateTime?>.ValueProperty,
                _textBlock, FontWeightProperty);

            if (!DoNotApplyHasIssue)
                ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(this, InputBase.TextProperty,
                    IssueProperty, DataContext_PropertyChanged);
        }
    }
}
