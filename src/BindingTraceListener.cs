/*
 * Sends WPF data-binding trace messages to the main window's error log, but only while a debugger
 * is attached. SetupTrace registers the single shared listener on the binding trace source and
 * sets the level, and StopTrace flushes it and takes it off again. WPF may deliver one message
 * through several Write calls and then WriteLine, so text is buffered until WriteLine. WriteLine
 * then checks the whole message against a few known harmless patterns and forwards everything
 * else.
 */
using System.Diagnostics;

namespace ReadyShipper {
    public class BindingTraceListener : DefaultTraceListener {
        #region Singleton

        /// <summary>
        /// Created on first use of Instance and kept for the rest of the process.
        /// </summary>
        private static BindingTraceListener _instance;

        public static BindingTraceListener Instance => _instance ?? ( _instance = new BindingTraceListener() );

        #endregion

        /// <summary>
        /// Holds the message pieces from Write calls until WriteLine ends the message, then gets
        /// emptied.
        /// </summary>
        private readonly System.Text.StringBuilder _sb = new System.Text.StringBuilder();

        private BindingTraceListener() { }

        /// <summary>
        /// Enables WPF databinding debug messages only if the debugger is attached.
        /// </summary>
        public static void SetupTrace() {
            SetupTrace( SourceLevels.Error, TraceOptions.None );
        }

        /// <summary>
        /// Returns false and changes nothing when no debugger is attached. The Contains check keeps
        /// the listener from being added twice when this is called again, and the level and options
        /// are overwritten each time.
        /// </summary>
        public static bool SetupTrace( SourceLevels level, TraceOptions options ) {
            if ( !Debugger.IsAttached ) {
                return false;
            }

            if ( !PresentationTraceSources.DataBindingSource.Listeners.Contains( Instance ) ) {
                PresentationTraceSources.DataBindingSource.Listeners.Add( Instance );
            }

            PresentationTraceSources.DataBindingSource.Switch.Level = level;
            Instance.TraceOutputOptions = options;

            return true;
        }

        public static void StopTrace() {
            // Checks the field rather than Instance, so a listener that was never created is not
            // built just to be removed.
            if ( _instance == null ) {
                return;
            }

            if ( !PresentationTraceSources.DataBindingSource.Listeners.Contains( Instance ) ) {
                return;
            }

            Instance.Flush();
            Instance.Close();
            PresentationTraceSources.DataBindingSource.Listeners.Remove( Instance );
        }

        public override void Write( string message ) {
            _sb.Append( message );
        }

        public override void WriteLine( string message ) {
            _sb.Append( message );
            // Each nested condition fails only when every one of its substrings is present. So a
            // message is dropped if it is the FindAncestor ItemsControl error for a MenuItem or
            // ComboBoxItem ContentAlignment binding, a null ImageSource conversion error, or any
            // error targeting Horizontal- or VerticalContentAlignment.
            if ( !_sb.ToString().Contains( "System.Windows.Data Error: 4 : Cannot find source for binding with reference 'RelativeSource FindAncestor," ) ||
                 !_sb.ToString().Contains( "AncestorType='System.Windows.Controls.ItemsControl', AncestorLevel='1''." ) ||
                 !_sb.ToString().Contains( "target element is 'MenuItem'" ) ||
                 !_sb.ToString().Contains( "ContentAlignment" ) ) {
                if ( !_sb.ToString().Contains( "System.Windows.Data Error: 4 : Cannot find source for binding with reference 'RelativeSource FindAncestor," ) ||
                     !_sb.ToString().Contains( "AncestorType='System.Windows.Controls.ItemsControl', AncestorLevel='1''." ) ||
                     !_sb.ToString().Contains( "target element is 'ComboBoxItem'" ) ||
                     !_sb.ToString().Contains( "ContentAlignment" ) ) {
                    if ( !_sb.ToString().Contains( "System.Windows.Data Error: 23 : Cannot convert" ) ||
                         !_sb.ToString().Contains( "to type 'System.Windows.Media.ImageSource'" ) ||
                         !_sb.ToString().Contains( "NotSupportedException:'System.NotSupportedException: ImageSourceConverter cannot convert from (null)" ) ) {
                        if ( !_sb.ToString().Contains( "target property is 'HorizontalContentAlignment'" ) && !_sb.ToString().Contains( "target property is 'VerticalContentAlignment'" ) ) {
                            Windows.Main.MainWindow.AddErrorLog( "WPF DataBinding Error detected: " + _sb );
                        }
                    }
                }
            }

            // Clears the buffer whether or not the message was logged, so the next message starts
            // empty.
            _sb.Length = 0;
        }
    }
}
