/*
 * Text box whose template hosts an inner TextBox and a description TextBlock. It adds issue
 * tracking, a watermark string, a read-only HasText flag, and a button command and image. Focus on
 * the outer control is forwarded to the inner box, and the shared TextBoxHelpers handle focus and
 * key events. As in the other description controls, ApplyBehaviors binds Issue through
 * HasIssueBehaviorHelper from the path of the Text binding, and a matching "Issues." notification
 * from the data context refreshes that binding. HasText follows the inner box's text rather than
 * this control's Text.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Inspector.CustomControls;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Primitives
{
    [TemplatePart(Name = PART_TEXT_BLOCK, Type = typeof(TextBlock))]
    [TemplatePart(Name = PART_TEXT_BOX, Type = typeof(TextBox))]
    public class DescriptionTextBox : TextBox, IHasDescription, IHasIssues
    {
        public const string PART_TEXT_BLOCK = "PART_TextBlock";
        public const string PART_TEXT_BOX = "PART_TextBox";

        private TextBlock _internalTextBlock;
        private TextBox _internalTextBox;

        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionTextBox), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DoNotApplyIsSetProperty = DependencyProperty.Register(
            "DoNotApplyIsSet", typeof(bool), typeof(DescriptionTextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty DoNotApplyHasIssueProperty = DependencyProperty.Register(
            "DoNotApplyHasIssue", typeof(bool), typeof(DescriptionTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Every change of Issue also runs DescriptionExpander.OnFieldIssueChanged.
        /// </summary>
        public static readonly DependencyProperty IssueProperty = DependencyProperty.Register("Issue",
            typeof(NativeOrderIssue), typeof(DescriptionTextBox), new PropertyMetadata(DescriptionExpander.OnFieldIssueChanged));

        /// <summary>
        /// Looked up in the template on first use and cached. A null result is not cached, so the
        /// lookup is retried on the next read. The cast is a hard cast, so an element of another
        /// type under that name throws InvalidCastException.
        /// </summary>
        public TextBlock InternalTextBlock =>
            _internalTextBlock ?? (_internalTextBlock =
                (TextBlock) Template.FindName(PART_TEXT_BLOCK, this));

        public TextBox InternalTextBox =>
            _internalTextBox ?? (_internalTextBox =
                (TextBox) Template.FindName(PART_TEXT_BOX, this));

        static DescriptionTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionTextBox),
                new FrameworkPropertyMetadata(typeof(DescriptionTextBox)));
        }

        public DescriptionTextBox()
        {
            LostFocus += TextBoxHelpers.OnLostOrGotFocusWithoutTextAligmentChanging;
            // Focus landing on the outer control is passed on to the inner text box; before the
            // template is applied InternalTextBox is null and nothing is focused.
            GotFocus += (s, e) =>
            {
                TextBoxHelpers.OnLostOrGotFocusWithoutTextAligmentChanging(s, e);
                InternalTextBox?.Focus();
            };
            KeyDown += TextBoxHelpers.OnKeyDown;

            DataContextChanged += DescriptionTextBox_DataContextChanged;

            // An existing PropertyNotifier context is subscribed here; removing first avoids a
            // double subscription.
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

        public string ProblemField { get; private set; }

        private void DescriptionTextBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PropertyNotifier oldDataContext)
                oldDataContext.PropertyChanged -= DataContext_PropertyChanged;

            if (!(e.NewValue is PropertyNotifier newDataContext)) return;

            newDataContext.PropertyChanged -= DataContext_PropertyChanged;
            newDataContext.PropertyChanged += DataContext_PropertyChanged;

            // Re-binds only when a loaded control switches from one context to a different one;
            // the first context is bound by OnApplyTemplate.
            if (e.OldValue != null && e.OldValue != e.NewValue && IsLoaded)
                ApplyBehaviors();
        }

        private void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The Issue binding's own path does not change when an issue does, so the target is
            // refreshed to run the converter again.
            if (e.PropertyName != $"Issues.{ProblemField}") return;
            GetBindingExpression(IssueProperty)?.UpdateTarget();
        }

        /// <summary>
        /// Default width is 160; a width of 0 also turns off the is-set behavior in ApplyBehaviors.
        /// </summary>
        public static readonly DependencyProperty DescriptionWidthProperty = DependencyProperty.Register(
            "DescriptionWidth", typeof(int), typeof(DescriptionTextBox), new PropertyMetadata(160));

        public int DescriptionWidth
        {
            get => (int) GetValue(DescriptionWidthProperty);
            set => SetValue(DescriptionWidthProperty, value);
        }

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(string), typeof(DescriptionTextBox), new PropertyMetadata(string.Empty));

        public string Watermark
        {
            get => (string) GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        /// <summary>
        /// Only code holding the key can set HasText. Its change callback raises
        /// HasTextPropertyChanged, and it fires only when the value actually flips between true and
        /// false.
        /// </summary>
        private static readonly DependencyPropertyKey HasTextPropertyKey = DependencyProperty.RegisterReadOnly(
            "HasText", typeof(bool), typeof(DescriptionTextBox),
            new PropertyMetadata(false, (o, args) => (o as DescriptionTextBox)?.HasTextPropertyChanged?.Invoke()));

        public static readonly DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

        public bool HasText
        {
            get => (bool) GetValue(HasTextProperty);
            protected set => SetValue(HasTextPropertyKey, value);
        }

        public event Action HasTextPropertyChanged;

        public static readonly DependencyProperty ButtonCommandProperty = DependencyProperty.Register(
            "ButtonCommand", typeof(ICommand), typeof(DescriptionTextBox), new PropertyMetadata(null));

        public ICommand ButtonCommand
        {
            get => (ICommand) GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        public static readonly DependencyProperty ButtonImageProperty = DependencyProperty.Register(
            "ButtonImage", typeof(string), typeof(DescriptionTextBox), new PropertyMetadata(null));

        public string ButtonImage
        {
            get => (string) GetValue(ButtonImageProperty);
            set => SetValue(ButtonImageProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // ApplyBehaviors runs before the TextChanged hookup; the handler is removed first so a
            // re-applied template does not attach it twice to the same inner box.
            ApplyBehaviors();

            var tb = InternalTextBox;
            if (tb != null)
            {
                tb.TextChanged -= TextBox_TextChanged;
                tb.TextChanged += TextBox_TextChanged;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // HasText updates only on a TextChanged from the inner box, so it stays false until
            // the first edit or text assignment there; null and empty text both count as no text.
            HasText = !string.IsNullOrEmpty((sender as TextBox)?.Text);
        }

        public void ApplyBehaviors()
        {
            // Both a zero DescriptionWidth and DoNotApplyIsSet skip the is-set behavior.
            if (DescriptionWidth != 0 && !DoNotApplyIsSet)
                IsSetBehaviorHelper.ApplyIsSetForControlProperty(this, TextProperty, InternalTextBlock,
                    FontWeightProperty);

            if (!DoNotApplyHasIssue)
                ProblemField = HasIssueBehaviorHelper.SetIssueBindingForControl(this, TextProperty, IssueProperty,
                    DataContext_PropertyChanged);
        }
    }
}
