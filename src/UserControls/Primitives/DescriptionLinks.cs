/*
 * Shows a caption and a clickable list as inlines of one TextBlock. Setting either Description or
 * Links rebuilds all the inlines. Changes inside the same Links collection do not trigger a
 * rebuild.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ReadyShipper.UserControls.Primitives
{
    /// <summary>
    /// index is the clicked item's position in Links, counted from zero.
    /// </summary>
    public delegate void DescriptionLinksClickedEventHandler(DescriptionLinks sender, int index);

    /// <summary>
    /// A caption followed by one link per item of Links, separated by commas. Clicking a link
    /// raises LinkClicked with the item's index.
    /// </summary>
    public class DescriptionLinks : TextBlock, IHasDescription
    {
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description",
            typeof(string), typeof(DescriptionLinks), new PropertyMetadata(string.Empty, OnContentChanged));

        public static readonly DependencyProperty LinksProperty = DependencyProperty.Register("Links",
            typeof(IEnumerable), typeof(DescriptionLinks), new PropertyMetadata(null, OnContentChanged));

        public event DescriptionLinksClickedEventHandler LinkClicked;

        public string Description
        {
            get => (string) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public IEnumerable Links
        {
            get => (IEnumerable) GetValue(LinksProperty);
            set => SetValue(LinksProperty, value);
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DescriptionLinks) d).Rebuild();
        }

        private void Rebuild()
        {
            Inlines.Clear();

            if (!string.IsNullOrEmpty(Description))
                Inlines.Add(new Run(Description + " "));

            // Links is read once into a list. A null Links leaves only the caption.
            var links = Links?.Cast<object>().ToList();
            if (links == null) return;

            for (var index = 0; index < links.Count; index++)
            {
                if (index > 0)
                    Inlines.Add(new Run(", "));

                // Each handler gets its own copy of the index. Without it, every link would see
                // the loop variable's final value. For example, with three links "A", "B" and "C",
                // the text reads "Caption A, B, C", and clicking B raises 1.
                var linkIndex = index;
                // A null item shows as an empty link.
                var link = new Hyperlink(new Run(links[index]?.ToString() ?? string.Empty));
                link.Click += (sender, args) => LinkClicked?.Invoke(this, linkIndex);
                Inlines.Add(link);
            }
        }
    }
}
