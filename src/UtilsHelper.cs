using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.UserControls.Primitives;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Extensions;

namespace ReadyShipper
{
    /// <summary>
    /// Helpers used all over the program: the visual tree, Java and .NET lists, Unix times, files
    /// and a few small conversions. Most are extension methods, so they read as members of the
    /// objects they work on.
    /// </summary>
    public static class UtilsHelper
    {
        #region Visual tree

        /// <summary>
        /// The first descendant of type T, depth first; with a name, the first one of that name.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject parent, string name = null)
            where T : DependencyObject
        {
            return parent.FindVisualChildren<T>()
                .FirstOrDefault(child => name == null || (child as FrameworkElement)?.Name == name);
        }

        /// <summary>
        /// Every descendant of type T, depth first. Where an element has no visual children yet,
        /// such as the content of a collapsed expander, its logical children are searched instead.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent)
            where T : DependencyObject
        {
            return parent == null ? Enumerable.Empty<T>() : Descendants(parent, null).OfType<T>();
        }

        /// <summary>
        /// The first descendant of type T that shows the field with the given name.
        /// </summary>
        public static T FindVisualChildByProblemField<T>(this DependencyObject parent, string problemField)
            where T : DependencyObject
        {
            return parent.FindVisualChildren<T>()
                .FirstOrDefault(child => child is IHasIssues hasIssues && hasIssues.ProblemField == problemField);
        }

        public static T FindVisualParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            return child.GetParentOfType<T>();
        }

        /// <summary>
        /// The nearest ancestor of type T, through the visual tree and, where an element has no
        /// visual parent, the logical one.
        /// </summary>
        public static T GetParentOfType<T>(this DependencyObject element)
            where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>
        /// The item of the list whose row is under the point (relative to the list); null over no
        /// item.
        /// </summary>
        public static object GetDataFromListBox(this ListBox listBox, Point point)
        {
            var element = listBox.InputHitTest(point) as DependencyObject;
            while (element != null && element != listBox)
            {
                var item = listBox.ItemContainerGenerator.ItemFromContainer(element);
                if (item != DependencyProperty.UnsetValue)
                {
                    return item;
                }

                element = GetParent(element);
            }

            return null;
        }

        /// <summary>
        /// The field rows (grids) of the section whose caption or value contains the keyword, in
        /// any case, keyed by caption and value. Sections nested in this one are left out: they
        /// are searched on their own.
        /// </summary>
        public static Dictionary<KeyValuePair<string, string>, Grid> GetLabelValuePairsByKeyword(this HeaderedContentControl section, string keyword)
        {
            var results = new Dictionary<KeyValuePair<string, string>, Grid>();
            foreach (var grid in Descendants(section, typeof(Expander)).OfType<Grid>())
            {
                var children = grid.Children.OfType<UIElement>().ToList();
                var label = children.Select(GetLabelText).FirstOrDefault(text => !string.IsNullOrWhiteSpace(text));
                if (label == null)
                {
                    continue;
                }

                var value = children.Select(GetValueText).FirstOrDefault(text => text != null) ?? string.Empty;
                var pair = new KeyValuePair<string, string>(label, value);
                if ((label.ContainsIgnoreCase(keyword) || value.ContainsIgnoreCase(keyword)) && !results.ContainsKey(pair))
                {
                    results.Add(pair, grid);
                }
            }

            return results;
        }

        /// <summary>
        /// The text boxes of the section, nested sections left out, whose text contains the
        /// keyword in any case.
        /// </summary>
        public static List<TextBox> GetTextBoxChildrenByKeyword(this HeaderedContentControl section, string keyword)
        {
            return Descendants(section, typeof(Expander)).OfType<TextBox>()
                .Where(textBox => textBox.Text.ContainsIgnoreCase(keyword))
                .ToList();
        }

        public static class VisualEffects
        {
            /// <summary>
            /// Scrolls the viewer until the element's top is at the top of the view, gliding there
            /// over the given time.
            /// </summary>
            public static void ScrollToVisualElement(ScrollViewer scrollViewer, UIElement element, int durationMilliseconds)
            {
                if (scrollViewer == null || element == null || !scrollViewer.IsAncestorOf(element))
                {
                    return;
                }

                var from = scrollViewer.VerticalOffset;
                var to = Math.Max(0, Math.Min(scrollViewer.ScrollableHeight,
                    from + element.TransformToAncestor(scrollViewer).Transform(new Point(0, 0)).Y));
                var started = DateTime.Now;
                var timer = new DispatcherTimer(DispatcherPriority.Render, scrollViewer.Dispatcher) { Interval = TimeSpan.FromMilliseconds(15) };

                timer.Tick += (sender, args) =>
                {
                    var progress = durationMilliseconds <= 0
                        ? 1
                        : Math.Min(1, (DateTime.Now - started).TotalMilliseconds / durationMilliseconds);
                    scrollViewer.ScrollToVerticalOffset(from + (to - from) * progress);
                    if (progress >= 1)
                    {
                        timer.Stop();
                    }
                };
                timer.Start();
            }
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }

            var parent = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                ? VisualTreeHelper.GetParent(element)
                : null;

            return parent ?? LogicalTreeHelper.GetParent(element) ?? (element as FrameworkContentElement)?.Parent;
        }

        /// <summary>
        /// Depth first, without descending into elements of the excluded type below the root.
        /// </summary>
        private static IEnumerable<DependencyObject> Descendants(DependencyObject root, Type excluded)
        {
            var stack = new Stack<DependencyObject>(Enumerable.Reverse(Children(root)));
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                yield return current;

                if (excluded != null && excluded.IsInstanceOfType(current))
                {
                    continue;
                }

                foreach (var child in Enumerable.Reverse(Children(current)))
                {
                    stack.Push(child);
                }
            }
        }

        private static List<DependencyObject> Children(DependencyObject element)
        {
            var children = new List<DependencyObject>();
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var count = VisualTreeHelper.GetChildrenCount(element);
                for (var i = 0; i < count; i++)
                {
                    children.Add(VisualTreeHelper.GetChild(element, i));
                }
            }

            if (children.Count == 0)
            {
                children.AddRange(LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>());
            }

            return children;
        }

        private static string GetLabelText(UIElement element)
        {
            switch (element)
            {
                case TextBlock textBlock:
                    return textBlock.Text;
                case Label label:
                    return label.Content as string ?? (label.Content as TextBlock)?.Text;
                case IHasDescription described:
                    return described.Description;
                default:
                    return null;
            }
        }

        private static string GetValueText(UIElement element)
        {
            switch (element)
            {
                case TextBox textBox:
                    return textBox.Text;
                case ComboBox comboBox:
                    return comboBox.Text;
                case ToggleButton toggle when toggle.IsChecked != null:
                    return toggle.IsChecked.Value.ToYesNoString();
                default:
                    return null;
            }
        }

        #endregion

        #region Java and .NET lists

        /// <summary>
        /// The Java list as a .NET list of T; a null list gives an empty one.
        /// </summary>
        public static List<T> ToNativeList<T>(this java.util.List list)
        {
            return list == null ? new List<T>() : list.Cast<T>().ToList();
        }

        public static List<TResult> ToNativeList<TSource, TResult>(this java.util.List list, Func<TSource, TResult> selector)
        {
            return list.ToNativeList<TSource>().Select(selector).ToList();
        }

        /// <summary>
        /// For a Java list whose element type the call does not name: the elements are dynamic,
        /// so their Java members are found when the code runs.
        /// </summary>
        public static List<dynamic> ToNativeList(this java.util.List list)
        {
            return list.ToNativeList<object>().Cast<dynamic>().ToList();
        }

        public static List<TResult> ToNativeList<TResult>(this java.util.List list, Func<dynamic, TResult> selector)
        {
            return list.ToNativeList<object>().Select(item => selector(item)).ToList();
        }

        /// <summary>
        /// For Java arrays and other typed sequences; a null sequence gives an empty list.
        /// </summary>
        public static List<T> ToNativeList<T>(this IEnumerable<T> items)
        {
            return items?.ToList() ?? new List<T>();
        }

        public static List<TResult> ToNativeList<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector)
        {
            return items.ToNativeList().Select(selector).ToList();
        }

        /// <summary>
        /// The elements of the Java list as a .NET array of T.
        /// </summary>
        public static T[] ToArray<T>(java.util.List list)
        {
            return list.ToNativeList<T>().ToArray();
        }

        /// <summary>
        /// A new Java list with the items; a null sequence gives an empty one.
        /// </summary>
        public static java.util.List ToJavaList<T>(this IEnumerable<T> items)
        {
            var list = new java.util.ArrayList();
            foreach (var item in items ?? Enumerable.Empty<T>())
            {
                list.add(item);
            }

            return list;
        }

        public static java.util.List ToJavaList<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector)
        {
            return (items ?? Enumerable.Empty<TSource>()).Select(selector).ToJavaList();
        }

        /// <summary>
        /// A Java list of the converted items, taken now: later changes to the source do not
        /// reach it.
        /// </summary>
        public static java.util.List ToImmutableList<TSource, TResult>(this IEnumerable<TSource> items, Func<TSource, TResult> selector)
        {
            return items.ToJavaList(selector);
        }

        public static java.lang.Integer ToJavaInteger(this int value)
        {
            return java.lang.Integer.valueOf(value);
        }

        public static java.util.HashMap ToJavaHashMap<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            var map = new java.util.HashMap();
            foreach (var pair in pairs ?? Enumerable.Empty<KeyValuePair<TKey, TValue>>())
            {
                map.put(pair.Key, pair.Value);
            }

            return map;
        }

        #endregion

        #region Times

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC, the engine's time, as local time.
        /// </summary>
        public static DateTime FromUnixTime(long milliseconds)
        {
            return UnixEpoch.AddMilliseconds(milliseconds).ToLocalTime();
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC; a date of unspecified kind is taken as local time.
        /// </summary>
        public static long ToUnixTimestamp(DateTime value)
        {
            return (long)(value.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }

        /// <summary>
        /// The local date (and time) in the text in milliseconds since 1970-01-01 UTC; null for
        /// text that is not a date.
        /// </summary>
        public static long? ToUnixTimestamp(string value)
        {
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out var date)
                ? ToUnixTimestamp(date)
                : (long?)null;
        }

        /// <summary>
        /// "01" to "12", for card expiry months.
        /// </summary>
        public static string[] GetMonthsList()
        {
            return Enumerable.Range(1, 12).Select(month => month.ToString("00", CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// This year and the next ten, for card expiry years.
        /// </summary>
        public static string[] GetYearsList()
        {
            return Enumerable.Range(DateTime.Today.Year, 11).Select(year => year.ToString(CultureInfo.InvariantCulture)).ToArray();
        }

        #endregion

        #region Other helpers

        /// <summary>
        /// The value a property shows when nothing is set: an unset wrapper for the NativeDB
        /// types, the default of T otherwise.
        /// </summary>
        public static T GetNotSetValue<T>()
        {
            var type = typeof(T);
            if (typeof(INativeDBType).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                return (T)Activator.CreateInstance(type);
            }

            return default(T);
        }

        /// <summary>
        /// The public properties of the object's type that carry the attribute.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetPropertiesByAttributeType<T>(this T value, Type attributeType)
        {
            return (value == null ? typeof(T) : value.GetType())
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(property => Attribute.IsDefined(property, attributeType));
        }

        public static KeyValuePair<TKey, TValue> GenerateKeyValuePair<TKey, TValue>(TKey key, Func<TKey, TValue> valueSelector)
        {
            return new KeyValuePair<TKey, TValue>(key, valueSelector(key));
        }

        public static void Swap<T>(ref T first, ref T second)
        {
            var temporary = first;
            first = second;
            second = temporary;
        }

        /// <summary>
        /// The template itself, or the template with the lowest free number, among the names of
        /// the carrier accounts already set up.
        /// </summary>
        public static string NextAccountName(string template)
        {
            var names = new List<string>();
            foreach (var account in CordageShippingModules.GetShippingAccounts())
            {
                // Accounts of every carrier have a Java-style getName(), but no common type has it.
                var name = account?.GetType().GetMethod("getName", Type.EmptyTypes)?.Invoke(account, null)?.ToString();
                if (name != null)
                {
                    names.Add(name);
                }
            }

            return StringUtils.GenerateNewName(template, names);
        }

        /// <summary>
        /// The first word of a person's or organization's name; null for a blank name.
        /// </summary>
        public static string ExtractFirstName(string fullName)
        {
            return fullName?.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
        }

        /// <summary>
        /// The carrier's public tracking page for the number; null for a carrier without one.
        /// </summary>
        public static string BuildTrackingUrl(string carrierName, string trackingNumber)
        {
            if (string.IsNullOrWhiteSpace(carrierName) || string.IsNullOrWhiteSpace(trackingNumber))
            {
                return null;
            }

            var number = Uri.EscapeDataString(trackingNumber.Trim());
            bool Is(string part) => carrierName.ContainsIgnoreCase(part);

            if (Is("USPS") || Is("Endicia") || Is("Stamps") || Is("Pitney"))
                return "https://tools.usps.com/go/TrackConfirmAction?tLabels=" + number;
            if (Is("UPS") || Is("Mail Innovations"))
                return "https://www.ups.com/track?tracknum=" + number;
            if (Is("FedEx"))
                return "https://www.fedex.com/fedextrack/?trknbr=" + number;
            if (Is("DHL"))
                return "https://www.dhl.com/global-en/home/tracking.html?tracking-id=" + number;
            return null;
        }

        /// <summary>
        /// Creates the folder if needed and deletes everything in it.
        /// </summary>
        public static void EnsureExistsAndEmpty(string path)
        {
            var directory = Directory.CreateDirectory(path);
            foreach (var file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (var subdirectory in directory.GetDirectories())
            {
                subdirectory.Delete(true);
            }
        }

        /// <summary>
        /// Ends the program normally, through the application's own exit, so settings are saved.
        /// </summary>
        public static void Exit()
        {
            var application = Application.Current;
            if (application == null)
            {
                Environment.Exit(0);
                return;
            }

            application.Dispatcher.Invoke(() => application.Shutdown(0));
        }

        /// <summary>
        /// A pack URI for a resource of the program, from its path such as "Images/x.png".
        /// </summary>
        public static Uri MakePackUri(this string relativePath)
        {
            return new Uri("pack://application:,,,/" + relativePath.TrimStart('/'), UriKind.Absolute);
        }

        public static BitmapImage GetBitmapImage(this Uri uri, BitmapCacheOption cacheOption)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = uri;
            image.CacheOption = cacheOption;
            image.EndInit();
            return image;
        }

        #endregion
    }
}
