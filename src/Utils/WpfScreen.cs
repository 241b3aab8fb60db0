using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Threading;

namespace ReadyShipper.Utils
{
    /// <summary>
    /// Provides information about a <see cref="T:System.Windows.Forms.Screen"/> in WPF terms.
    /// </summary>
    public class WpfScreen
    {

        /// <summary>
        /// M11 of the device transform is the horizontal scale: 1.0 at 96 DPI, 1.5 at 144.
        /// FromVisual returns null for a visual with no presentation source, so this then throws.
        /// </summary>
        public static double GetFontScaleFactor(Visual visual)
        {
            var source = PresentationSource.FromVisual(visual);
            return source.CompositionTarget.TransformToDevice.M11;
        }

        [Obsolete]
        public static float GetScalingFactor()
        {
            // Desktop height over reported vertical resolution. For example, 1080 / 720 gives 1.5.
            var g = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();
            int physicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int logicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);

            return logicalScreenHeight / (float)physicalScreenHeight;
        }

        /// <summary>
        /// The values are the GetDeviceCaps index constants of the same names.
        /// </summary>
        public enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117
        }

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Gets a WPF representation of all available screens.
        /// </summary>
        /// <returns>An IEnumerable with all <see cref="T:ReadyShipper.Utils.WpfScreen"/>s.</returns>
        public static IEnumerable<WpfScreen> AllScreens()
        {
            foreach (Screen screen in System.Windows.Forms.Screen.AllScreens)
            {
                yield return new WpfScreen(screen);
            }
        }

        /// <summary>
        /// Reads non-public static SystemParameters properties by reflection. If a property is
        /// absent, GetProperty returns null and GetValue below throws.
        /// </summary>
        public static Tuple<int, int> GetDpiXYOfSystem() 
        {
            var dpiXProperty = typeof(SystemParameters).GetProperty("DpiX", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var dpiYProperty = typeof(SystemParameters).GetProperty("Dpi", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

            var dpiX = (int)dpiXProperty.GetValue(null, null);
            var dpiY = (int)dpiYProperty.GetValue(null, null);
            return new Tuple<int, int>( dpiX, dpiY);
        }

        /// <summary>
        /// Worked out once per process. Later display changes are not picked up.
        /// </summary>
        private static bool _isSmallScreen;
        private static bool _screenDetermined;

        /// Determine whether the main screen is smaller than 13" - I'll probably go to hell for this :/
        public static bool IsSmallScreen
        {
            get
            {
                if (!_screenDetermined)
                {
                    _isSmallScreen = DetermineScreenIsSmall();
                    _screenDetermined = true;
                }

                return _isSmallScreen;
            }
        }

        /// From StackOverflow, but should be fairly accurate
        /// https://stackoverflow.com/questions/10761390/get-monitor-physical-size
        private static bool DetermineScreenIsSmall()
        {
            // Example: 1920x1080 has a diagonal of about 2203 pixels. At 96 DPI that is about 22.9
            // inches, so not small. At 192 DPI it is about 11.5 inches, so small.
            var primaryScreen = WpfScreen.Primary;
            var screenHeightPixels = primaryScreen.DeviceBounds.Height;
            var screenWidthPixels = primaryScreen.DeviceBounds.Width;

            // Pythagorean theorem
            var screenDiagonalPixels = Math.Sqrt(Math.Pow(screenHeightPixels,2) + Math.Pow(screenWidthPixels, 2));
            // Taking the smaller DPI gives the larger inch estimate, so a screen is less likely to
            // count as small.
            var dpi = Math.Min(GetDpiXYOfSystem().Item1, GetDpiXYOfSystem().Item2);

            // 9.8 inches seems to work great for a 10" tab
            if ((screenDiagonalPixels / dpi) <= 13) return true;
            return false;
        }

        /// <summary>
        /// Gets the WPF representation of the screen a specific window is mostly on.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <returns>A <see cref="T:ReadyShipper.Utils.WpfScreen"/> instance.</returns>
        public static WpfScreen GetScreenFrom(Window window)
        {
            // Forms picks the screen that holds the largest part of the window.
            var interopHelper = new WindowInteropHelper(window);
            var screen = System.Windows.Forms.Screen.FromHandle(interopHelper.Handle);

            return new WpfScreen(screen);
        }

        /// <summary>
        /// Gets the WPF representation of the screen a certain point is at.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>A <see cref="T:ReadyShipper.Utils.WpfScreen"/> instance.</returns>
        public static WpfScreen GetScreenFrom(System.Windows.Point point)
        {
            // Math.Round uses banker's rounding, so 2.5 becomes 2. The point goes to Forms with no
            // DPI scaling.
            var x = (int)Math.Round(point.X);
            var y = (int)Math.Round(point.Y);

            // are x,y device-independent-pixels ??
            var drawingPoint = new System.Drawing.Point(x, y);
            var screen = System.Windows.Forms.Screen.FromPoint(drawingPoint);

            return new WpfScreen(screen);
        }

        /// <summary>
        /// Gets the primary screen.
        /// </summary>
        public static WpfScreen Primary
        {
            // Each access creates a new wrapper. Compare screens by DeviceName or IsPrimary, not
            // by reference.
            get { return new WpfScreen(System.Windows.Forms.Screen.PrimaryScreen); }
        }

        /// <summary>
        /// The screen being represented in WPF terms.
        /// </summary>
        private readonly System.Windows.Forms.Screen screen;

        internal WpfScreen(System.Windows.Forms.Screen screen)
        {
            this.screen = screen;
        }

        /// <summary>
        /// Gets the full area of this screen.
        /// </summary>
        public Rect DeviceBounds
        {
            get { return this.GetRect(this.screen.Bounds); }
        }

        /// <summary>
        /// Gets the working area of this screen.
        /// </summary>
        public Rect WorkingArea
        {
            get { return this.GetRect(this.screen.WorkingArea); }
        }

        /// <summary>
        /// Copies the values unchanged, so the Rect is in the same units as the Forms rectangle,
        /// not scaled by DPI.
        /// </summary>
        private Rect GetRect(Rectangle value)
        {
            // should x, y, width, height be device-independent-pixels ??
            return new Rect { X = value.X, Y = value.Y, Width = value.Width, Height = value.Height };
        }

        /// <summary>
        /// Gets a value indicating whether this screen is the primary screen.
        /// </summary>
        public bool IsPrimary
        {
            get { return this.screen.Primary; }
        }

        /// <summary>
        /// Gets the device name associated with this screen.
        /// </summary>
        public string DeviceName
        {
            get { return this.screen.DeviceName; }
        }
    }
}
