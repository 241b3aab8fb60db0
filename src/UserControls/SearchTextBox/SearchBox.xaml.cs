/*
 * Turns a text box's built-in button into a search icon while the box is empty and a cancel button
 * once it holds text. SearchBox listens to HasTextPropertyChanged and copies HasText into a
 * CancelCommandHandler. The handler turns each CanCancel change into CanExecuteChanged, so the
 * bound button enables and disables itself. Running the command calls SearchBox.Reset, which
 * clears the text and moves keyboard focus to a parent element. Escape clears the text directly.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ReadyShipper.UserControls.SearchTextBox
{
    using Utils.PropertyNotifiers;

    public class CancelCommandHandler : PropertyNotifier, ICommand
    {
        /// <summary>
        /// Raised only from the PropertyChanged handler below, so only CanCancel changes reach the
        /// command source.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        private readonly SearchBox _control;

        private bool _canCancel;
        public bool CanCancel {
            get => _canCancel;
            set => SetProperty(ref _canCancel, value);
        }

        public CancelCommandHandler(SearchBox control)
        {
            _control = control;

            // Subscribing to its own PropertyChanged lets the setter stay a plain SetProperty call
            // while CanCancel changes are still forwarded as CanExecuteChanged.
            PropertyChanged += SearchBoxCommandHandler_PropertyChanged;
        }

        private void SearchBoxCommandHandler_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(this.CanCancel))
            {
                return;
            }

            CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        public bool CanExecute(object parameter)
        {
            return this.CanCancel;
        }
        public void Execute(object parameter)
        {
            this._control.Reset();
        }
    }

    public class SearchBox : Primitives.DescriptionTextBox
    {
        private readonly CancelCommandHandler _commandHandler;

        public SearchBox()
        {
            DescriptionWidth = 0;
            ButtonCommand = _commandHandler = new CancelCommandHandler(this);

            HasTextPropertyChanged += SearchBox_HasTextPropertyChanged;

            // The event reports only later changes, so this call sets CanCancel and the button
            // image for the starting state.
            SearchBox_HasTextPropertyChanged();
        }

        private void SearchBox_HasTextPropertyChanged()
        {
            _commandHandler.CanCancel = HasText;

            ButtonImage = (_commandHandler.CanCancel
                ? "pack://application:,,,/images/search/cancel.png"
                : "pack://application:,,,/images/search/search.png");
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Text = string.Empty;
                // Escape is consumed here and never reaches the base key handler.
                return;
            }

            base.OnKeyDown(e);
        }

        public void Reset()
        {
            Clear();
            Keyboard.ClearFocus();

            if (UtilsHelper.GetParentOfType<FrameworkElement>(this) is { } parentFrameworkElement)
            {
                parentFrameworkElement.FocusVisualStyle = null;
                // Focus() does nothing on an element that is not focusable, so the parent is made
                // focusable first; clearing its focus visual style stops a focus rectangle being
                // drawn around it.
                parentFrameworkElement.Focusable = true;
                parentFrameworkElement.Focus();
            }
        }
    }
}
