namespace ReadyShipper.UserControls.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for WindowTitle.xaml
    /// </summary>
    public partial class WindowTitle : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The title property
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                "Title",
                typeof(string),
                typeof(WindowTitle),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Event raised when a property value is changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event raised when back button clicked
        /// </summary>
        public event RoutedEventHandler GoBackButtonClicked;

        /// <summary>
        /// back button
        /// </summary>
        private bool showGoBackButton;

        /// <summary>
        /// is maximized
        /// </summary>
        private bool isMaximized;

        /// <summary>
        /// Gets or sets a value indicating whether show back button
        /// </summary>
        public bool ShowGoBackButton
        {
            get
            {
                return this.showGoBackButton;
            }

            set
            {
                // Skips the notification when the value is unchanged.
                if (this.showGoBackButton == value)
                {
                    return;
                }

                this.showGoBackButton = value;
                this.OnPropertyChanged("ShowGoBackButton");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowTitle" /> class.
        /// </summary>
        public WindowTitle()
        {
            // Loads the XAML, including the command bindings that attach the handlers below.
            this.InitializeComponent();
        }

        /// <summary>
        /// Occurs before a CanExecute event is registered with a command source
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event data</param>
        public void CommandBinding_CanExecute_True(object sender, CanExecuteRoutedEventArgs e)
        {
            // The XAML bindings route all four window commands through here. Without a CanExecute
            // handler a routed command reports false and its title bar button would be disabled.
            e.CanExecute = true;
        }

        /// <summary>
        /// Close event occurs after the command registered in a binding has received an Executed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event data</param>
        public void CommandBinding_Executed_Close(object sender, ExecutedRoutedEventArgs e)
        {
            // Close the window.
            SystemCommands.CloseWindow(this.GetParentWindow());
        }

        /// <summary>
        /// Maximize event occurs after the command registered in a binding has received an Executed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event data</param>
        public void CommandBinding_Executed_Maximize(object sender, ExecutedRoutedEventArgs e)
        {
            // Maximize window.
            SystemCommands.MaximizeWindow(this.GetParentWindow());
            // This flag drives the XAML triggers: the maximize button shows while it is false and
            // the restore button while it is true. In this class it changes only here and in the
            // restore handler.
            this.IsMaximized = true;
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("IsMaximized"));
        }

        /// <summary>
        /// Restore event occurs after the command registered in a binding has received an Executed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event data</param>
        public void CommandBinding_Executed_Restore(object sender, ExecutedRoutedEventArgs e)
        {
            // Restore window.
            SystemCommands.RestoreWindow(this.GetParentWindow());
            this.IsMaximized = false;
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("IsMaximized"));
        }

        /// <summary>
        /// Minimize event occurs after the command registered in a binding has received an Executed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event data</param>
        public void CommandBinding_Executed_Minimize(object sender, ExecutedRoutedEventArgs e)
        {
            // Minimize window.
            Window parentWindow = this.GetParentWindow();

            // With no enclosing window found, there is nothing to minimize.
            if (parentWindow == null)
            {
                return;
            }

            // A window with an owner minimizes its owner instead.
            if (parentWindow.Owner == null)
            {
                // A window without an owner minimizes itself.
                SystemCommands.MinimizeWindow(parentWindow);
                return;
            }

            // Only the owner's state is set here; the owned window itself is not minimized by this
            // call.
            parentWindow.Owner.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Gets the parent window.
        /// </summary>
        /// <returns>Parent Window Object</returns>
        private Window GetParentWindow()
        {
            return UtilsHelper.FindVisualParent<Window>(this);
        }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }

            set
            {
                // Ordinal comparison, so two nulls count as equal and case differences count as a
                // change. An unchanged value raises no notification.
                if (string.Equals(this.Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Stores the value through the dependency property, so bindings to it update as
                // well as PropertyChanged listeners.
                this.SetValue(TitleProperty, value);
                this.OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is the window maximized.
        /// </summary>
        public bool IsMaximized
        {
            get
            {
                return this.isMaximized;
            }

            set
            {
                if (this.isMaximized == value)
                {
                    return;
                }

                this.isMaximized = value;
                this.OnPropertyChanged("IsMaximized");
            }
        }

        /// <summary>
        /// Go back button clicked
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event object</param>
        private void GoBackButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Forwards the button's routed args, but the sender is this control rather than the
            // button.
            this.GoBackButtonClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Called when [Property Changed]
        /// </summary>
        /// <param name="propertyName">Property changed</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null to invoke.
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
