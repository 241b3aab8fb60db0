/*
 * Provides shared event handlers for text boxes that select all on focus, restore the text on
 * Escape and move on with Return. OnLostOrGotFocus also left-aligns the text while editing and
 * right-aligns it when focus leaves, unless it is justified. The text held at focus time is kept
 * in Tag, which OnKeyDown uses to undo edits on Escape. AdjustHeightToText sizes a box from its
 * line count.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ReadyShipper.UserControls;

namespace ReadyShipper {
    public static class TextBoxHelpers {
        /// <summary>
        /// Casts sender without a null check, so it must be attached directly to TextBox instances.
        /// </summary>
        public static void OnLostOrGotFocus( object sender, RoutedEventArgs e ) {
            TextBox txtbox = sender as TextBox;
            if ( txtbox.IsFocused ) {
                if ( txtbox.TextAlignment != TextAlignment.Justify )
                    txtbox.TextAlignment = TextAlignment.Left;
                txtbox.SelectAll();
                // Tag holds the text from when focus arrived and is the value Escape restores.
                txtbox.Tag = txtbox.Text;
            } else {
                if ( txtbox.TextAlignment != TextAlignment.Justify )
                    txtbox.TextAlignment = TextAlignment.Right;
            }
        }

        public static void OnLostOrGotFocusWithoutTextAligmentChanging( object sender, RoutedEventArgs e ) {
            TextBox txtbox = e.OriginalSource as TextBox;
            if ( txtbox == null ) return;

            if ( txtbox.IsFocused ) {
                txtbox.SelectAll();
                txtbox.Tag = txtbox.Text;
            } else txtbox.ReadLocalValue( TextBox.TextProperty );
        }

        public static void OnKeyDown( object sender, KeyEventArgs e ) {
            TextBox txtbox = e.OriginalSource as TextBox;
            if ( txtbox == null ) return;

            // Restoring by replacing the selected text, not by setting Text, puts the saved value
            // back as an edit.
            if ( e.Key == Key.Escape && txtbox.Tag != null && (string)txtbox.Tag != txtbox.Text ) {
                txtbox.SelectAll();
                txtbox.SelectedText = txtbox.Tag.ToString();
            }

            if ( e.Key == Key.Return || e.Key == Key.Escape ) {
                int i = 0;
                // Steps focus forward at most five times, stopping at the first text box; if none
                // is reached, keyboard focus is cleared.
                do {
                    txtbox.MoveFocus( new TraversalRequest( FocusNavigationDirection.Next ) );
                    if ( Keyboard.FocusedElement is TextBoxBase ) break;
                } while ( ++i < 5 );

                if ( !( Keyboard.FocusedElement is TextBoxBase ) ) Keyboard.ClearFocus();
            }
        }

        public static void OnTextChanged( object sender, TextChangedEventArgs e ) {
            // A plain TextBox makes the ?. expression null rather than false, so only TextBoxValue
            // controls with DoNotChangeHeight off get resized.
            if ( ( sender as TextBoxValue )?.DoNotChangeHeight == false ) AdjustHeightToText( sender as TextBox );
        }

        /// <summary>
        /// Gives 20 for the first line plus 14 for each further line, so a three-line box gets 20 +
        /// 14 + 14 = 48. A LineCount of 1 or less, including -1 before layout, leaves it at 20.
        /// </summary>
        public static void AdjustHeightToText( TextBox textBox ) {
            textBox.Height = 20;
            for ( var i = 2; i <= textBox.LineCount; i++ ) {
                textBox.Height += 14;
            }
        }
    }
}
