/*
 * A templated control where text typed into the PART_Editor text box becomes tokens listed before
 * it, with the editor placed just after the last token or wrapped to a new line. Tokens live in a
 * TokenizedAutoCompleteBoxViewModel that is also the DataContext; setting SelectedTokens swaps
 * that view model's collection, and each collection change repositions the editor through
 * RecalculateInputPosition. Editor keys add and remove tokens, and the arrow commands move focus
 * between the tokens' own text boxes and the editor, finding those boxes in the visual tree by
 * position.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ReadyShipper.Commands;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.UserControls.TokenizedAutoComplete;

namespace ReadyShipper.UserControls.TokenizedAutoComplete
{
    [TemplatePart(Name = PART_EDITOR, Type = typeof(TextBox))]
    public class TokenizedAutoCompleteBox : Control
    {
        public const string PART_EDITOR = "PART_Editor";
        /// <summary>
        /// Pixel margins: the editor stays on the last token's line only while that token ends more
        /// than USER_INPUT_DX_WIDTH before the right edge, and typing wraps it down once the text
        /// reaches within RIGHT_DX_WIDTH of the edge.
        /// </summary>
        public const int USER_INPUT_DX_WIDTH = 15;
        public const int RIGHT_DX_WIDTH = 6;

        public static readonly DependencyProperty SelectedTokensProperty =
            DependencyProperty.Register(nameof(SelectedTokens), typeof(ObservableCollection<string>), typeof(TokenizedAutoCompleteBox), new PropertyMetadata(new ObservableCollection<string>(), _selectedTokensPropertyChangedCallback));

        public ObservableCollection<string> SelectedTokens
        {
            get => (ObservableCollection<string>)GetValue(SelectedTokensProperty);
            set => SetValue(SelectedTokensProperty, value);
        }

        /// <summary>
        /// The handler is detached from the old collection before ViewModel.Tokens is replaced and
        /// attached to the new one afterwards, so edits to a collection no longer bound don't move
        /// the editor. A null value becomes a new empty collection.
        /// </summary>
        private static void _selectedTokensPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TokenizedAutoCompleteBox tokenizedAutoComplete))
                return;

            if (tokenizedAutoComplete.Editor != null)
                tokenizedAutoComplete.Editor.Text = string.Empty;

            tokenizedAutoComplete.UnsubscribeEvents();

            tokenizedAutoComplete.ViewModel.Tokens = e.NewValue as ObservableCollection<string> ?? new ObservableCollection<string>();

            tokenizedAutoComplete.SubscribeEvents();

            tokenizedAutoComplete.RecalculateInputPosition();
        }

        private void UnsubscribeEvents()
        {
            ViewModel.Tokens.CollectionChanged -= Tokens_CollectionChanged;
        }

        private void SubscribeEvents()
        {
            UnsubscribeEvents();

            ViewModel.Tokens.CollectionChanged += Tokens_CollectionChanged;
        }

        private void Tokens_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RecalculateInputPosition();
        }

        public TokenizedAutoCompleteBoxViewModel ViewModel { get; }

        public ICommand DeleteTokenCommand { get; }
        public ICommand BackspaceCommand { get; set; }
        public ICommand LeftArrowCommand { get; set; }
        public ICommand RightArrowCommand { get; set; }

        private TextBox _editor;

        /// <summary>
        /// Looked up from the applied template on first use; before a template exists the lookup
        /// gives null, which isn't kept, so a later access tries again.
        /// </summary>
        public TextBox Editor => _editor ??= (TextBox)Template?.FindName(PART_EDITOR, this);

        /// <summary>
        /// Makes the control use a default style keyed to its own type, which is where its template
        /// and PART_Editor come from.
        /// </summary>
        static TokenizedAutoCompleteBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TokenizedAutoCompleteBox),
                new FrameworkPropertyMetadata(typeof(TokenizedAutoCompleteBox)));
        }

        public TokenizedAutoCompleteBox()
        {
            // Bindings inside the control therefore resolve against its own view model rather than
            // an outer DataContext.
            DataContext = ViewModel = new TokenizedAutoCompleteBoxViewModel();

            ViewModel.TokensChanged += ViewModel_TokensChanged;

            DeleteTokenCommand = new RelayCommand<object>(PerformDeleteTokenCommand);
            BackspaceCommand = new RelayCommand<object>(PerformBackspaceCommand);
            LeftArrowCommand = new RelayCommand<object>(PerformLeftArrowCommand);
            RightArrowCommand = new RelayCommand<object>(PerformRightArrowCommand);
        }

        private void PerformDeleteTokenCommand(object value)
        {
            ViewModel.DeleteToken(value?.ToString());
        }

        private void PerformBackspaceCommand(object value)
        {
            ViewModel.RemovePreviousToken(value?.ToString());
        }

        /// <summary>
        /// Example: tokens a, b, c with value c give index 2 and focus b's box; the first token or
        /// text not found does nothing. With duplicate text IndexOf picks the first match.
        /// </summary>
        private void PerformLeftArrowCommand(object value)
        {
            var index = ViewModel.Tokens.IndexOf(value?.ToString());
            if (index <= 0)
            {
                return;
            }

            FocusTextBoxWithDelay(index - 1);
        }

        /// <summary>
        /// The index is into ViewModel.Tokens but is applied to the last ItemsControl in the visual
        /// tree, so both must list tokens in the same order; each container's first child's first
        /// child must be the token's TextBox, or nothing is focused.
        /// </summary>
        private void FocusTextBoxWithDelay(int index)
        {
            var itemsControl = UtilsHelper.FindVisualChildren<ItemsControl>(this)?.LastOrDefault();
            if (itemsControl == null || index < 0 || index > itemsControl.Items.Count - 1)
                return;

            if (itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[index]) is not FrameworkElement element)
                return;

            if (VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(element, 0), 0) is not TextBox textBox)
                return;

            // The queued delegate blocks the UI thread for 20 ms, then records textBox as the
            // focused element for this control and gives it keyboard focus.
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                Thread.Sleep(20);
                FocusManager.SetFocusedElement(this, textBox);
                Keyboard.Focus(textBox);
                textBox.Focus();
            }));
        }

        private void PerformRightArrowCommand(object value)
        {
            var index = ViewModel.Tokens.IndexOf(value?.ToString());

            if (index == -1 || index >= ViewModel.Tokens.Count)
            {
                return;
            }

            if (index == ViewModel.Tokens.Count - 1)
            {
                FocusManager.SetFocusedElement(this, Editor);
                Keyboard.Focus(Editor);
                Editor.Focus();
                return;
            }

            FocusTextBoxWithDelay(index + 1);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaching before attaching keeps each handler single when the template is applied
            // more than once.
            Editor.TextChanged -= _editor_TextChanged;
            Editor.PreviewKeyDown -= _editor_PreviewKeyDown;
            Editor.LostFocus -= _editor_LostFocus;
            GotFocus -= TokenizedAutoCompleteBox_GotFocus;

            Editor.TextChanged += _editor_TextChanged;
            Editor.PreviewKeyDown += _editor_PreviewKeyDown;
            Editor.LostFocus += _editor_LostFocus;
            GotFocus += TokenizedAutoCompleteBox_GotFocus;

            MouseUp -= TokenizedAutoCompleteBox_MouseUp;
            MouseUp += TokenizedAutoCompleteBox_MouseUp;
        }

        private void TokenizedAutoCompleteBox_MouseUp(object sender, RoutedEventArgs e)
        {
            Editor?.Focus();
        }

        private void ViewModel_TokensChanged()
        {
            // Deferred because RecalculateInputPosition does nothing while the newest token has no
            // generated container yet.
            var scheduler = new SimpleScheduler();

            scheduler.ScheduleAction(RecalculateInputPosition, 50);
        }

        private void _editor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Backspace in an empty editor removes the last token and stays unhandled; Left in an
            // empty editor with tokens is handled and jumps to the last token; Enter commits the
            // text as a token and empties the editor.
            switch (e.Key)
            {
                case Key.Back when Editor.Text.Length == 0:
                    ViewModel.RemoveLastToken();
                    break;
                case Key.Left when Editor.Text.Length == 0 && SelectedTokens.Count > 0:
                    e.Handled = true;
                    FocusTextBoxWithDelay(ViewModel.Tokens.Count - 1);
                    break;
                case Key.Enter:
                    ViewModel.AddToken(Editor.Text);
                    Editor.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Leaving the editor commits whatever was typed, as Enter does.
        /// </summary>
        private void _editor_LostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.AddToken(Editor.Text);
            Editor.Text = string.Empty;
        }

        private void _editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = (TextBox)sender;

            // Example: ActualWidth 200, left margin 150 and text 45 wide give 195 ≥ 194, so the
            // editor drops below the last token.
            if (MeasureStringWidth(textBox) + textBox.Margin.Left >= ActualWidth - RIGHT_DX_WIDTH)
                MoveDownEditor();
        }

        private void TokenizedAutoCompleteBox_GotFocus(object sender, RoutedEventArgs e)
        {
            RecalculateInputPosition();

            // A token's own text box keeps the focus it was given.
            if (!(e.OriginalSource is TextBox source) || source == Editor)
                Editor.Focus();

            RecalculateInputPosition();
        }

        /// <summary>
        /// No tokens puts the editor at the top with a 4 px indent. Otherwise the last token's
        /// corner is mapped into this control: if the token ends before ActualWidth minus 15 the
        /// editor sits right after it, 2 px above its top, else on a new line below it. Example:
        /// width 300, token at X 200 and 80 wide gives 280 &lt; 285, so left margin 280; 90 wide
        /// gives 290 and a new line.
        /// </summary>
        public void RecalculateInputPosition()
        {
            var itemsControl = UtilsHelper.FindVisualChildren<ItemsControl>(this)?.LastOrDefault();
            var textBox = UtilsHelper.FindVisualChild<TextBox>(this, PART_EDITOR);

            if (itemsControl == null || textBox == null) return;

            if (itemsControl.Items.Count == 0)
            {
                textBox.Margin = new Thickness(4, 0, 0, 0);
                return;
            }
            var element = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[itemsControl.Items.Count - 1]) as FrameworkElement;
            if (element == null)
                return;

            var point = element.TransformToAncestor(this).Transform(new Point(0, 0));

            if (point.X + element.ActualWidth < ActualWidth - USER_INPUT_DX_WIDTH)
                textBox.Margin = new Thickness(point.X + element.ActualWidth, point.Y - 2, 0, 0);
            else
                textBox.Margin = new Thickness(4, point.Y - 2 + element.ActualHeight, 0, 0);
        }

        /// <summary>
        /// The font family comes from the editor, while style, weight, stretch and size come from
        /// this control.
        /// </summary>
        private double MeasureStringWidth(TextBox control)
        {
            var formattedText = new FormattedText(
                                                  control.Text,
                                                  CultureInfo.CurrentCulture,
                                                  FlowDirection.LeftToRight,
                                                  new Typeface(control.FontFamily, FontStyle, FontWeight, FontStretch),
                                                  FontSize,
                                                  Brushes.Black,
                                                  new NumberSubstitution(),
                                                  TextFormattingMode.Ideal);

            return formattedText.Width;
        }

        /// <summary>
        /// Always wraps the editor below the last token, the same placement as the new-line case in
        /// RecalculateInputPosition; nothing happens with no tokens or no generated container.
        /// </summary>
        private void MoveDownEditor()
        {
            var lastTextBox = UtilsHelper.FindVisualChildren<ItemsControl>(this)?.LastOrDefault();
            if (lastTextBox == null || lastTextBox.Items.Count == 0)
                return;

            var textBox = UtilsHelper.FindVisualChild<TextBox>(this, PART_EDITOR);
            var element = lastTextBox.ItemContainerGenerator.ContainerFromItem(lastTextBox.Items[lastTextBox.Items.Count - 1]) as FrameworkElement;

            if (textBox == null || element == null)
                return;

            var point = element.TransformToAncestor(this).Transform(new Point(0, 0));
            textBox.Margin = new Thickness(4, point.Y - 2 + element.ActualHeight, 0, 0);
        }
    }
}
