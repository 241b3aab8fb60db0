/*
 * Expander used for inspector sections and field groups that collects validation issues. A
 * high-level expander keeps a list of the descendant field controls that have an issue, counted in
 * IssuesCount, and raises IssuesBlockClicked when its issues text block is clicked. The Issue
 * property is bound by field name (ProblemField) when the template is applied. It is refreshed
 * when the DataContext reports a change named "Issues.<ProblemField>", and each change moves an
 * IssueFieldAdorner and the section's bookkeeping through OnFieldIssueChanged. GetStoreKey gives
 * the AutoSaveExpander base a key built from the name or header plus ProblemField.
 */
using ReadyShipper.Adorners;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Primitives;
using ReadyShipper.UserControls.Primitives.Behaviors;
using ReadyShipper.Utils;
using ReadyShipper.Utils.PropertyNotifiers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace ReadyShipper.UserControls.Inspector.CustomControls
{
    [TemplatePart(Name = PartExpanderIssuesBlockName, Type = typeof(TextBlock))]
    public class DescriptionExpander : AutoSaveExpander, IHasIssues
    {
        private const string PartExpanderIssuesBlockName = "PART_ExpanderIssuesBlock";
        /// <summary>
        /// Holds the issues text block from the template once it has been found; a null lookup is
        /// not kept, so the next read searches again.
        /// </summary>
        private TextBlock _expanderIssuesBlock;

        public TextBlock ExpanderIssuesBlock
        {
            get
            {
                return this._expanderIssuesBlock ?? (this._expanderIssuesBlock = (TextBlock)this.Template.FindName(PartExpanderIssuesBlockName, (FrameworkElement)this));
            }
        }

        /// <summary>
        /// OnFieldIssueChanged keeps this equal to IssueControls.Count.
        /// </summary>
        public static readonly DependencyProperty IssuesCountProperty;

        public int IssuesCount
        {
            get { return (int)this.GetValue(IssuesCountProperty); }
            set { this.SetValue(IssuesCountProperty, value); }
        }

        /// <summary>
        /// Marks an expander as a section that collects the issues of the field controls inside it;
        /// lower-level expanders are skipped when a section is searched for.
        /// </summary>
        public static readonly DependencyProperty IsHighLevelProperty;

        public bool IsHighLevel
        {
            get { return (bool)this.GetValue(IsHighLevelProperty); }
            set { this.SetValue(IsHighLevelProperty, value); }
        }

        public static readonly DependencyProperty ShowBottomSeparatorProperty;

        public bool ShowBottomSeparator
        {
            get { return (bool)this.GetValue(ShowBottomSeparatorProperty); }
            set { this.SetValue(ShowBottomSeparatorProperty, value); }
        }

        /// <summary>
        /// Registers every dependency property of the class. Issue gets OnFieldIssueChanged as its
        /// change callback, and the default style key points the control at its own theme style.
        /// </summary>
        static DescriptionExpander()
        {
            IssuesCountProperty = DependencyProperty.Register("IssuesCount",
                typeof(Int32),
                typeof(DescriptionExpander),
                new PropertyMetadata(default(Int32)));

            IsHighLevelProperty = DependencyProperty.Register("IsHighLevel",
                typeof(bool),
                typeof(DescriptionExpander),
                new PropertyMetadata(default(bool)));

            ShowBottomSeparatorProperty =
                DependencyProperty.Register("ShowBottomSeparator",
                typeof(bool),
                typeof(DescriptionExpander),
                new PropertyMetadata(default(bool)));

            IssueProperty = DependencyProperty.Register("Issue",
                typeof(NativeOrderIssue),
                typeof(DescriptionExpander),
                new PropertyMetadata(null, OnFieldIssueChanged));

            ProblemFieldProperty = DependencyProperty.Register("ProblemField",
                typeof(string),
                typeof(DescriptionExpander),
                new PropertyMetadata(null));

            SubHeaderLevelProperty = DependencyProperty.Register(
                "SubHeaderLevel",
                typeof(int),
                typeof(DescriptionExpander),
                new PropertyMetadata(0));

            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DescriptionExpander),
                new FrameworkPropertyMetadata(typeof(DescriptionExpander)));
        }

        public delegate void IssuesBlockDelegate(DescriptionExpander sender);

        public event IssuesBlockDelegate IssuesBlockClicked;

        /// <summary>
        /// Uses Name when it is set; otherwise it uses the header TextBlock's text, then the header
        /// binding path, then the header's ToString. For example, with no name, a header TextBlock
        /// "Customs" and ProblemField "Incoterm", the key is "Customs.Incoterm". If every source is
        /// null, the key is just ".Incoterm".
        /// </summary>
        protected override string GetStoreKey()
        {
            var key = string.IsNullOrWhiteSpace(this.Name) ? ((this.Header as TextBlock)?.Text
                                                              ?? this.GetBindingExpression(HeaderProperty)?.ParentBinding.Path.Path
                                                              ?? this.Header?.ToString())
                                                            : this.Name;

            if (!string.IsNullOrWhiteSpace(this.ProblemField))
            {
                key += $".{this.ProblemField}";
            }

            return key;
        }

        /// <summary>
        /// Field controls with an issue in this section; only high-level expanders get entries.
        /// </summary>
        public List<FrameworkElement> IssueControls = new List<FrameworkElement>();

        /// <summary>
        /// The section in whose IssueControls a field control is listed.
        /// </summary>
        private static readonly DependencyProperty IssueSectionProperty =
            DependencyProperty.RegisterAttached("IssueSection", typeof(DescriptionExpander), typeof(DescriptionExpander));

        /// <summary>
        /// Change callback of the Issue property of the inspector's field controls: while a control
        /// has an issue, an IssueFieldAdorner marks it and it is listed in IssueControls (and
        /// counted in IssuesCount) of its section, the high-level expander that holds it.
        /// </summary>
        public static void OnFieldIssueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any IssueFieldAdorner already on the control is removed first, so a control carries
            // at most one. With no adorner layer, the adorners are skipped but the section
            // bookkeeping below still runs.
            var control = (FrameworkElement)d;
            var layer = AdornerLayer.GetAdornerLayer(control);
            foreach (var adorner in layer?.GetAdorners(control)?.OfType<IssueFieldAdorner>() ?? Enumerable.Empty<IssueFieldAdorner>())
            {
                layer.Remove(adorner);
            }

            // The control leaves its previous section first, so a cleared or changed issue is not
            // counted twice.
            if (control.GetValue(IssueSectionProperty) is DescriptionExpander oldSection)
            {
                oldSection.IssueControls.Remove(control);
                oldSection.IssuesCount = oldSection.IssueControls.Count;
                control.ClearValue(IssueSectionProperty);
            }

            // A null issue ends here after the cleanup, leaving the control unmarked and
            // uncounted.
            if (!(e.NewValue is NativeOrderIssue issue))
            {
                return;
            }

            layer?.Add(new IssueFieldAdorner(control, issue));
            // Climbs through the enclosing DescriptionExpanders until one has IsHighLevel set.
            var section = control.GetParentOfType<DescriptionExpander>();
            while (section != null && !section.IsHighLevel)
            {
                section = section.GetParentOfType<DescriptionExpander>();
            }

            // Without a high-level ancestor, the adorner is still shown but no section counts the
            // control.
            if (section == null)
            {
                return;
            }

            section.IssueControls.Add(control);
            section.IssuesCount = section.IssueControls.Count;
            // Remembering the section lets the next change remove the control from the right list.
            control.SetValue(IssueSectionProperty, section);
        }

        /// <summary>
        /// The DataContext is usually still null here, so DataContextChanged does most of the
        /// subscribing. The remove-then-add pattern keeps a notifier subscribed only once.
        /// </summary>
        public DescriptionExpander()
        {
            this.DataContextChanged += DescriptionExpander_DataContextChanged;
            var pc = this.DataContext as PropertyNotifier;
            if (pc == null)
            {
                return;
            }

            pc.PropertyChanged -= DataContext_PropertyChanged;
            pc.PropertyChanged += DataContext_PropertyChanged;
        }

        /// <summary>
        /// The subscription moves from the old DataContext to the new one, so only the current
        /// notifier can refresh the Issue binding.
        /// </summary>
        private void DescriptionExpander_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldPc = e.OldValue as PropertyNotifier;
            if (oldPc != null)
            {
                oldPc.PropertyChanged -= DataContext_PropertyChanged;
            }
            var newPc = e.NewValue as PropertyNotifier;
            if (newPc == null)
            {
                return;
            }

            newPc.PropertyChanged -= DataContext_PropertyChanged;
            newPc.PropertyChanged += DataContext_PropertyChanged;
        }

        /// <summary>
        /// Only property names with the "Issues." prefix reach the issue refresh; all other changes
        /// are ignored.
        /// </summary>
        private async void DataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(e.PropertyName?.StartsWith("Issues.") ?? false))
            {
                return;
            }

            await UpdateIssueProperty(e.PropertyName);
        }

        /// <summary>
        /// ProblemField is read through the Dispatcher, which lets this work when the notification
        /// comes from another thread. Only the exact name matches: with ProblemField "Weight", only
        /// "Issues.Weight" refreshes. Updating the binding target re-reads Issue, which runs
        /// OnFieldIssueChanged when the value changed.
        /// </summary>
        private async Task UpdateIssueProperty(string propertyName)
        {
            if (propertyName != $"Issues.{await this.Dispatcher.InvokeAsync(() => this.ProblemField)}")
            {
                return;
            }

            await this.Dispatcher.InvokeAsync(() => BindingOperations.GetBindingExpression(this, DescriptionExpander.IssueProperty)?.UpdateTarget());
        }

        public static readonly DependencyProperty IssueProperty;

        public NativeOrderIssue Issue
        {
            get { return (NativeOrderIssue)this.GetValue(IssueProperty); }
            set { this.SetValue(IssueProperty, value); }
        }

        public static readonly DependencyProperty ProblemFieldProperty;

        public string ProblemField
        {
            get { return (string)this.GetValue(ProblemFieldProperty); }
            set { this.SetValue(ProblemFieldProperty, value); }
        }

        public static readonly DependencyProperty SubHeaderLevelProperty;

        public int SubHeaderLevel
        {
            get { return (int)this.GetValue(SubHeaderLevelProperty); }
            set { this.SetValue(SubHeaderLevelProperty, value); }
        }

        private ToggleButton _toggleButton;

        /// <summary>
        /// The HeaderSite toggle button is hooked on Loaded because the issues text block is only
        /// hooked up once the header has loaded. The Issue binding is set only for expanders that
        /// name a ProblemField.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._toggleButton = this.Template.FindName("HeaderSite", this) as ToggleButton;
            if (this._toggleButton != null)
            {
                this._toggleButton.Loaded -= this._toggleButton_Loaded;
                this._toggleButton.Loaded += this._toggleButton_Loaded;
            }

            if (string.IsNullOrWhiteSpace(this.ProblemField))
            {
                return;
            }

            HasIssueBehaviorHelper.SetIssueBindingForControl(this, this.ProblemField, IssueProperty);
        }

        /// <summary>
        /// Loaded can fire again when the header is reloaded; the handler is re-applied each time.
        /// </summary>
        private void _toggleButton_Loaded(object sender, RoutedEventArgs e)
        {
            this.ApplyBubblingForMouse();
        }

        private void ApplyBubblingForMouse()
        {
            if (this.ExpanderIssuesBlock != null)
            {
                // Removing before adding keeps a reloaded header from raising IssuesBlockClicked
                // several times.
                this.ExpanderIssuesBlock.MouseDown -= this._textBlock_MouseDown;
                this.ExpanderIssuesBlock.MouseDown += this._textBlock_MouseDown;
            }
        }

        /// <summary>
        /// The event args are not marked handled, so the mouse press keeps bubbling to the header
        /// after IssuesBlockClicked is raised.
        /// </summary>
        private void _textBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.IssuesBlockClicked?.Invoke(this);
        }
    }
}
