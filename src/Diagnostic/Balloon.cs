/*
 * Shows a note in its own borderless, transparent window that opens beside the owner without
 * taking focus. The constructor sets up the window, builds the visible content and hooks events.
 * Placement waits for Loaded, because the target's position on screen can only be read once it has
 * a presentation source. Clicks, the timer, and the owner moving, resizing or closing all lead to
 * Close. The Closed handler stops the timer and unhooks the owner's events, so every hook made in
 * the constructor is undone there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace ReadyShipper.Diagnostic
{
    /// <summary>
    /// A small borderless note shown just below a control of a window, e.g. to say what is wrong
    /// with a field. It closes when clicked, when its owner moves or closes, and, with autoClose,
    /// after a few seconds.
    /// </summary>
    public class Balloon : Window
    {
        /// <summary>
        /// Used only when autoClose is true.
        /// </summary>
        private static readonly TimeSpan AutoCloseDelay = TimeSpan.FromSeconds(6);

        /// <summary>
        /// May be null; the balloon then keeps its default position.
        /// </summary>
        private readonly Control _target;
        private readonly int _offsetX;
        private readonly int _offsetY;
        /// <summary>
        /// Null when autoClose is false, which is why Balloon_Closed stops it with ?.
        /// </summary>
        private readonly DispatcherTimer _closeTimer;

        public Balloon(Window owner, Control target, string text, BalloonType balloonType,
            int offsetX = 0, int offsetY = 0, bool showCloseButton = true, bool showHeader = false,
            bool autoClose = true, string header = null)
        {
            _target = target;
            _offsetX = offsetX;
            _offsetY = offsetY;

            Owner = owner;
            // WPF allows AllowsTransparency only with WindowStyle.None; with the transparent
            // background, only the rounded Border of the content shows.
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            // The balloon is not activated when shown, so focus stays in the owner's field.
            ShowActivated = false;
            // Manual, so the Left and Top that PlaceBelowTarget sets are used as they are.
            WindowStartupLocation = WindowStartupLocation.Manual;

            // A header appears only with showHeader; for example, showHeader true, header null and
            // BalloonType.Warning give the header "Warning".
            Content = BuildContent(text, balloonType, showCloseButton, showHeader ? header ?? balloonType.ToString() : null);

            // Placement runs once; the balloon does not follow the owner, which instead closes it
            // through Owner_Changed.
            Loaded += (sender, args) => PlaceBelowTarget();
            MouseLeftButtonDown += (sender, args) => Close();

            if (owner != null)
            {
                // Any move, resize or closing of the owner closes the balloon rather than leaving
                // it at a stale position.
                owner.LocationChanged += Owner_Changed;
                owner.SizeChanged += Owner_Changed;
                owner.Closing += Owner_Changed;
            }

            if (autoClose)
            {
                _closeTimer = new DispatcherTimer { Interval = AutoCloseDelay };
                // DispatcherTimer ticks on the thread that created it, so Close runs on the
                // window's own thread.
                _closeTimer.Tick += (sender, args) => Close();
                _closeTimer.Start();
            }

            Closed += Balloon_Closed;
        }

        private void Owner_Changed(object sender, EventArgs e)
        {
            Close();
        }

        private void Balloon_Closed(object sender, EventArgs e)
        {
            // Unhooking keeps the owner from holding on to the closed balloon and calling Close on
            // it again.
            _closeTimer?.Stop();
            if (Owner != null)
            {
                Owner.LocationChanged -= Owner_Changed;
                Owner.SizeChanged -= Owner_Changed;
                Owner.Closing -= Owner_Changed;
            }
        }

        /// <summary>
        /// The target's bottom-left corner is read in screen pixels and turned into the device
        /// independent units a window is placed in.
        /// </summary>
        private void PlaceBelowTarget()
        {
            // A target that is null or not yet in a shown window has no source, so nothing is
            // moved.
            var source = _target == null ? null : PresentationSource.FromVisual(_target);
            if (source?.CompositionTarget == null)
            {
                return;
            }

            // (0, ActualHeight) is the target's bottom-left corner in its own coordinates.
            var corner = _target.PointToScreen(new Point(0, _target.ActualHeight));
            // For example, at 150% display scaling, screen point (300, 450) becomes (200, 300).
            corner = source.CompositionTarget.TransformFromDevice.Transform(corner);

            // The offsets are added after the conversion, so they count in device independent
            // units.
            Left = corner.X + _offsetX;
            Top = corner.Y + _offsetY;
        }

        /// <summary>
        /// The dock order matters: the close button is docked right first, so it runs the full
        /// height; the header takes the top; the text, added last, fills what remains.
        /// </summary>
        private UIElement BuildContent(string text, BalloonType balloonType, bool showCloseButton, string header)
        {
            var panel = new DockPanel();

            if (showCloseButton)
            {
                var closeButton = new Button
                {
                    Content = "\u00D7",
                    Padding = new Thickness(4, 0, 4, 0),
                    Margin = new Thickness(8, 0, 0, 0),
                    Background = Brushes.Transparent,
                    BorderThickness = new Thickness(0),
                    VerticalAlignment = VerticalAlignment.Top,
                    ToolTip = "Close"
                };
                closeButton.Click += (sender, args) => Close();
                DockPanel.SetDock(closeButton, Dock.Right);
                panel.Children.Add(closeButton);
            }

            if (header != null)
            {
                var headerBlock = new TextBlock { Text = header, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 4) };
                DockPanel.SetDock(headerBlock, Dock.Top);
                panel.Children.Add(headerBlock);
            }

            // Null text shows as empty; the text wraps within the Border's MaxWidth of 360.
            panel.Children.Add(new TextBlock { Text = text ?? string.Empty, TextWrapping = TextWrapping.Wrap });

            GetColors(balloonType, out var background, out var border);
            return new Border
            {
                Child = panel,
                MaxWidth = 360,
                Padding = new Thickness(8, 6, 8, 6),
                CornerRadius = new CornerRadius(4),
                BorderThickness = new Thickness(1),
                Background = background,
                BorderBrush = border
            };
        }

        /// <summary>
        /// Warning and Information each get their own background and border; any other type,
        /// including values outside the enum, gets the default pair. A new background brush is made
        /// on each call.
        /// </summary>
        private static void GetColors(BalloonType balloonType, out Brush background, out Brush border)
        {
            switch (balloonType)
            {
                case BalloonType.Warning:
                    background = new SolidColorBrush(Color.FromRgb(0xFF, 0xF4, 0xE0));
                    border = Brushes.DarkOrange;
                    break;
                case BalloonType.Information:
                    background = new SolidColorBrush(Color.FromRgb(0xE8, 0xF2, 0xFC));
                    border = Brushes.SteelBlue;
                    break;
                default:
                    background = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xE1));
                    border = Brushes.Gray;
                    break;
            }
        }
    }
}
