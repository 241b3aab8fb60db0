/*
 * Lets the Password text of a PasswordBox be data-bound through the attached BoundPassword
 * property, which works only where BindPassword is true. BindPassword subscribes to the box's
 * PasswordChanged event. Typing pushes the text into BoundPassword, and a new BoundPassword value
 * from the binding is written back into the box. The private UpdatingPassword flag, together with
 * briefly detaching the handler, stops each direction from echoing back into the other.
 */
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper {
    /// <summary>
    /// Helper class for binding PasswordBox.Password
    /// </summary>
    public static class PasswordBoxAssistant {
        /// <summary>
        /// Holds the bindable copy of the password, which defaults to an empty string. Changes to
        /// it are ignored while BindPassword is false.
        /// </summary>
        public static readonly DependencyProperty BoundPassword = DependencyProperty.RegisterAttached( "BoundPassword",
                                                                                                       typeof( string ),
                                                                                                       typeof( PasswordBoxAssistant ),
                                                                                                       new PropertyMetadata( string.Empty, OnBoundPasswordChanged ) );

        /// <summary>
        /// Turning this on or off subscribes or unsubscribes the box's PasswordChanged handler.
        /// </summary>
        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached( "BindPassword",
                                                                                                      typeof( bool ),
                                                                                                      typeof( PasswordBoxAssistant ),
                                                                                                      new PropertyMetadata( false, OnBindPasswordChanged ) );

        /// <summary>
        /// Stays true only while HandlePasswordChanged is copying the box's text outward.
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword = DependencyProperty.RegisterAttached( "UpdatingPassword",
                                                                                                           typeof( bool ),
                                                                                                           typeof( PasswordBoxAssistant ),
                                                                                                           new PropertyMetadata( false ) );

        private static void OnBoundPasswordChanged( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
            PasswordBox box = d as PasswordBox;

            // only handle this event when the property is attached to a PasswordBox  
            // and when the BindPassword attached property has been set to true  
            if ( box == null || !GetBindPassword( d ) ) return;

            // avoid recursive updating by disabling updating  
            box.PasswordChanged -= HandlePasswordChanged;

            // While the flag is set, the change came from the box itself. Writing it back would
            // reset the box's text and caret, so the write is skipped.
            string newPassword = (string)e.NewValue;

            if ( !GetUpdatingPassword( box ) ) box.Password = newPassword;

            // Re-attaching after the -= above leaves exactly one subscription, as BindPassword
            // being true implies.
            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void OnBindPasswordChanged( DependencyObject dp, DependencyPropertyChangedEventArgs e ) {
            // when the BindPassword attached property is set on a PasswordBox,   
            // start listening to its PasswordChanged event  

            PasswordBox box = dp as PasswordBox;

            if ( box == null ) return;

            bool wasBound = (bool)e.OldValue;
            bool needToBind = (bool)e.NewValue;

            // Detaching the old handler before attaching keeps the handler from being subscribed
            // twice. Setting false removes it, and setting true adds it.
            if ( wasBound ) box.PasswordChanged -= HandlePasswordChanged;

            if ( needToBind ) box.PasswordChanged += HandlePasswordChanged;
        }

        /// <summary>
        /// The flag must be set before SetBoundPassword, because that call runs
        /// OnBoundPasswordChanged synchronously and reads it. It is cleared right after.
        /// </summary>
        private static void HandlePasswordChanged( object sender, RoutedEventArgs e ) {
            PasswordBox box = sender as PasswordBox;

            // set a flag to indicate that we're updating the password  
            SetUpdatingPassword( box, true );

            // push the new password into the BoundPassword property  
            SetBoundPassword( box, box.Password );

            SetUpdatingPassword( box, false );
        }

        public static void SetBindPassword( DependencyObject dp, bool value ) {
            dp.SetValue( BindPassword, value );
        }

        public static bool GetBindPassword( DependencyObject dp ) {
            return (bool)dp.GetValue( BindPassword );
        }

        public static string GetBoundPassword( DependencyObject dp ) {
            return (string)dp.GetValue( BoundPassword );
        }

        public static void SetBoundPassword( DependencyObject dp, string value ) {
            dp.SetValue( BoundPassword, value );
        }

        private static bool GetUpdatingPassword( DependencyObject dp ) {
            return (bool)dp.GetValue( UpdatingPassword );
        }

        private static void SetUpdatingPassword( DependencyObject dp, bool value ) {
            dp.SetValue( UpdatingPassword, value );
        }
    }
}
