/*
 * A ComboBox whose template shows the chosen tokens in a description TextBlock. It attaches two
 * helper behaviors to SelectedTokens: an "is set" behavior tied to the TextBlock's FontWeight, and
 * an issue behavior that yields ProblemField. It follows the DataContext when that is a
 * PropertyNotifier and refreshes the Issue binding when the matching issue property changes.
 * Behaviors are applied in OnApplyTemplate and again when a loaded control switches to a different
 * data context.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Primitives;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Inspector.CustomControls
{
    [TemplatePart(Name = PART_DESCRIPTION, Type = typeof(TextBlock))]
    public class DescriptionAutoComplete : ComboBox, IHasDescription, IHasIssues
    {
        public const string PART_DESCRIPTION = "PART_TextBlock";

        /// <summary>
        /// Cache for the PART_TextBlock template part, filled on first access of
        /// DescriptionControl.
        /// </summary>
        private TextBlock _descriptionCotnrol;

        public TextBlock DescriptionControl
        {
            get
            {
                return _descriptionCotnrol ??
                       (_descriptionCotnrol = (TextBlock) Template.FindName(PART_DESCRIPTION, this));
            }
        }

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "Description", typeof(string),
            typeof(DescriptionAutoComplete), new PropertyMetadata(string.Empty));

        public string Description
        {
            get { return (string) GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public static readonly DependencyProperty DoNotApplyIsSetProperty = DependencyProperty.Register(
            "DoNotApplyIsSet", typeof(bool),
            typeof(DescriptionAutoComplete), new PropertyMetadata(false));

        public bool DoNotApplyIsSet
        {
            get { return (bool) GetValue(DoNotApplyIsSetProperty); }
            set { SetValue(DoNotApplyIsSetProperty, value); }
        }

        public static readonly DependencyProperty SelectedTokensProperty = DependencyProperty.Register(
            "SelectedTokens", typeof(ObservableCollection<string>),
            typeof(DescriptionAutoComplete),
            new FrameworkPropertyMetadata(new ObservableCollection<string>()));

        public ObservableCollection<string> SelectedTokens
        {
            get { return (ObservableCollection<string>) GetValue(SelectedTokensProperty); }
            set { SetValue(SelectedTokensProperty, value); }
        }

        public static readonly DependencyProperty DoNotApplyHasIssueProperty = DependencyProperty.Register(
            "DoNotApplyHasIssue", typeof(bool),
            typeof(DescriptionAutoComplete), new PropertyMetadata(false));

        public bool DoNotApplyHasIssue
        {
            get { return (bool) GetValue(DoNotApplyHasIssueProperty); }
            set { SetValue(DoNotApplyHasIssueProperty, value); }
        }

        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register(
            "Issue", typeof(NativeOrderIssue), typeof(DescriptionAutoComplete),
            new PropertyMetadata(null));

        public NativeOrderIssue Issue
        {
            get { return (NativeOrderIssue) GetValue(IssueProperty); }
            set { SetValue(IssueProperty, value); }
        }

        /// <summary>
        /// Set from the issue helper's return value in ApplyBehaviors; it decides which
        /// property-change name refreshes Issue.
        /// </summary>
        public string ProblemField { get; private set; }

        static DescriptionAutoComplete()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionAutoComplete),
                new FrameworkPropertyMetadata(typeof(DescriptionAutoComplete)));
        }

        public DescriptionAutoComplete()
        {
            // DataContext is usually not yet inherited during construction, so the
            // DataContextChanged handler does most of the wiring; the lines below only cover a
            // context that is already present.
            DataContextChanged += DescriptionAutoComplete_DataContextChanged;
            var orderFieldNotifier = DataContext as PropertyNotifier;
            if (orderFieldNotifier == null) return;
            orderFieldNotifier.PropertyChanged -= DataContext_PropertyChanged;
            orderFieldNotifier.PropertyChanged += DataContext_PropertyChanged;
        }

        private void DescriptionAutoComplete_DataContextChanged(object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // The handler is detached from the old notifier so that a replaced context no longer
            // refreshes this control.
            if (e.OldValue is PropertyNotifier oldOrderFieldNotifier)
                oldOrderFieldNotifier.PropertyChanged -= DataContext_PropertyChanged;

            if (!(e.NewValue is PropertyNotifier orderFieldNotifier)) return;
            orderFieldNotifier.PropertyChanged -= DataContext_PropertyChanged;
            orderFieldNotifier.PropertyChanged += DataContext_PropertyChanged;
            // The first application happens in OnApplyTemplate. Behaviors are applied again only
            // when a loaded control moves from one non-null context to a different one, so the
            // helpers bind against the new object.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the notification for this control's issue passes; for example, ProblemField
            // "Description" matches "Issues.Description".
            if (e.PropertyName != $"Issues.{ProblemField}") return;
            // Re-reading the binding target pulls the current issue from the source; the
            // null-conditional skips this when Issue has no binding.
            BindingOperations.GetBindingExpression(this, IssueProperty)?.UpdateTarget();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ApplyBehaviors();
        }

        public void ApplyBehaviors()
        {
            // DoNotApplyIsSet opts out of the FontWeight "is set" styling. DescriptionControl must
            // already be resolvable here, which is why this runs from OnApplyTemplate onward.
            if (!DoNotApplyIsSet)
            {
                IsSetBehaviorHelper.ApplyIsSetForControlProperty(
                    this,
                    SelectedTokensProperty,
                    DescriptionControl,
                    FontWeightProperty);
            }


            // With DoNotApplyHasIssue set, ProblemField keeps its previous value, so after the
            // first application the property-change filter can stay at "Issues.".
            if (DoNotApplyHasIssue) return;
            ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(
                this,
                SelectedTokensProperty,
                IssueProperty,
                DataContext_PropertyChanged);
        }
    }
}
