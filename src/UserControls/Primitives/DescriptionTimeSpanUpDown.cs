/*
 * Time-span input built on a plain Control that declares its own Value, Text and CultureInfo
 * properties, plus a description label and an issue slot. Value binds two-way by default and
 * pushes to its source on every change. ApplyBehaviors runs after the template is applied. It
 * always applies the is-set behavior to Value and, unless turned off, binds Issue from the path of
 * the Value binding, storing the field name in ProblemField. The data context's matching "Issues."
 * notifications then refresh Issue, and a context swap on a loaded control re-binds.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Primitives
{
    [TemplatePart(Name = PART_TEXT_BLOCK, Type = typeof(TextBlock))]
    public class DescriptionTimeSpanUpDown : Control, IHasDescription, IHasIssues
    {
        private const string PART_TEXT_BLOCK = "PART_TextBlock";

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionTimeSpanUpDown), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DoNotApplyHasIssueProperty = DependencyProperty.Register(
            "DoNotApplyHasIssue", typeof(bool), typeof(DescriptionTimeSpanUpDown), new PropertyMetadata(false));

        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register("Issue",
            typeof(NativeOrderIssue), typeof(DescriptionTimeSpanUpDown));

        /// <summary>
        /// The default is the culture that is current when the type is initialized; later changes
        /// to the thread culture do not change it, and every instance shares that default until
        /// set.
        /// </summary>
        public static readonly DependencyProperty CultureInfoProperty = DependencyProperty.Register("CultureInfo",
            typeof(CultureInfo), typeof(DescriptionTimeSpanUpDown),
            new PropertyMetadata(CultureInfo.CurrentCulture));

        /// <summary>
        /// Arguments are a null default, two-way binding by default, no change or coerce callback,
        /// and animation allowed. The default UpdateSourceTrigger is PropertyChanged, so edits
        /// reach the source without waiting for focus loss.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(TimeSpan?), typeof(DescriptionTimeSpanUpDown),
            new FrameworkPropertyMetadata(default(TimeSpan?), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, null, false,
                UpdateSourceTrigger.PropertyChanged));

        /// <summary>
        /// Registered with no metadata, so Text starts as null.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(DescriptionTimeSpanUpDown));

        /// <summary>
        /// Template part handed to the is-set behavior; the as cast in OnApplyTemplate leaves it
        /// null when no matching TextBlock exists.
        /// </summary>
        private TextBlock _textBlock;

        static DescriptionTimeSpanUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionTimeSpanUpDown),
                new FrameworkPropertyMetadata(typeof(DescriptionTimeSpanUpDown)));
        }

        public DescriptionTimeSpanUpDown()
        {
            DataContextChanged += DescriptionTimeSpanUpDown_DataContextChanged;

            // An existing PropertyNotifier context is subscribed at construction, with a removal
            // first to avoid a double subscription.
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

        public CultureInfo CultureInfo
        {
            get => (CultureInfo) GetValue(CultureInfoProperty);
            set => SetValue(CultureInfoProperty, value);
        }

        public TimeSpan? Value
        {
            get => (TimeSpan?) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private void DescriptionTimeSpanUpDown_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyNotifier oldDataContext)
                oldDataContext.PropertyChanged -= DataContext_PropertyChanged;

            if (!(e.NewValue is PropertyNotifier newDataContext)) return;

            newDataContext.PropertyChanged -= DataContext_PropertyChanged;
            newDataContext.PropertyChanged += DataContext_PropertyChanged;

            // Only a replaced, different context on a loaded control re-binds; the first context
            // is bound by OnApplyTemplate.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Refreshes Issue by hand because its binding path, the data context or its parent,
            // does not change when an issue does.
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
            // Is-set is always applied here; there is no DoNotApplyIsSet switch on this control.
            IsSetBehaviorHelper.ApplyIsSetForControlProperty(this, ValueProperty, _textBlock, FontWeightProperty);

            // Unlike the other description controls, the issue binding follows the path of the
            // Value binding rather than Text. With a path such as "Shipment.PickupWindow",
            // ProblemField becomes "PickupWindow".
            if (!DoNotApplyHasIssue)
                ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(this, ValueProperty,
                    IssueProperty, DataContext_PropertyChanged);
        }
    }
}
