// Stand-in for the HTMLConverter sample library: turns simple HTML (text, links, bold, italic,
// underline, spans, line breaks, paragraphs) into FlowDocument or Section XAML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace HTMLConverter
{
    public static class HtmlToXamlConverter
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private static readonly Regex Tokens = new Regex(
            @"<!--.*?-->|<(?<close>/)?(?<name>[a-zA-Z][a-zA-Z0-9]*)(?<attributes>(?:[^>""']|""[^""]*""|'[^']*')*)>",
            RegexOptions.Singleline);

        private static readonly Regex Attribute = new Regex(
            @"(?<name>[a-zA-Z_:][-a-zA-Z0-9_:.]*)\s*=\s*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s""'>]+))");

        private static readonly Dictionary<string, string> InlineElements = new Dictionary<string, string>
        {
            ["b"] = "Bold", ["strong"] = "Bold", ["i"] = "Italic", ["em"] = "Italic", ["u"] = "Underline",
            ["span"] = "Span", ["font"] = "Span", ["a"] = "Hyperlink"
        };

        private static readonly HashSet<string> BlockElements = new HashSet<string>
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "table", "tr", "blockquote", "pre"
        };

        /// <summary>
        /// Returns a FlowDocument (asFlowDocument true) or Section holding one Paragraph per HTML
        /// block, at least one. Unknown tags are dropped and their text kept.
        /// </summary>
        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            var root = new XElement(Xaml + (asFlowDocument ? "FlowDocument" : "Section"));
            var open = new Stack<(string Tag, XElement Element)>();
            StartParagraph(root, open);

            var html = htmlString ?? string.Empty;
            var position = 0;
            foreach (Match token in Tokens.Matches(html))
            {
                AddText(open.Peek().Element, html.Substring(position, token.Index - position));
                position = token.Index + token.Length;

                var name = token.Groups["name"].Value.ToLowerInvariant();
                if (name.Length == 0)
                    continue; // a comment

                if (BlockElements.Contains(name))
                    StartParagraph(root, open);
                else if (name == "br" && !token.Groups["close"].Success)
                    open.Peek().Element.Add(new XElement(Xaml + "LineBreak"));
                else if (token.Groups["close"].Success)
                    Close(open, name);
                else if (InlineElements.TryGetValue(name, out var element)
                         && !token.Groups["attributes"].Value.TrimEnd().EndsWith("/"))
                    Open(open, name, element, token.Groups["attributes"].Value);
            }
            AddText(open.Peek().Element, html.Substring(position));

            foreach (var paragraph in root.Elements().Where(p => !p.HasElements).ToList())
                paragraph.Remove();
            if (!root.HasElements)
                root.Add(new XElement(Xaml + "Paragraph"));

            return root.ToString(SaveOptions.DisableFormatting);
        }

        private static void StartParagraph(XElement root, Stack<(string Tag, XElement Element)> open)
        {
            var paragraph = new XElement(Xaml + "Paragraph");
            root.Add(paragraph);
            open.Clear();
            open.Push((null, paragraph));
        }

        private static void Open(Stack<(string Tag, XElement Element)> open, string tag, string element, string attributes)
        {
            var href = Attribute.Matches(attributes).Cast<Match>()
                .FirstOrDefault(a => a.Groups["name"].Value.ToLowerInvariant() == "href")?.Groups["value"].Value;

            // A link without an address, or inside another link, is kept as a plain span.
            if (element == "Hyperlink" && (string.IsNullOrWhiteSpace(href) || open.Any(o => o.Tag == "a")))
                element = "Span";

            var inline = new XElement(Xaml + element);
            if (element == "Hyperlink")
                inline.SetAttributeValue("NavigateUri", AttributeText(WebUtility.HtmlDecode(href).Trim()));

            open.Peek().Element.Add(inline);
            open.Push((tag, inline));
        }

        private static void Close(Stack<(string Tag, XElement Element)> open, string tag)
        {
            // A closing tag with no matching open tag is ignored; otherwise everything opened
            // inside it is closed too.
            if (open.All(o => o.Tag != tag))
                return;
            while (open.Pop().Tag != tag)
            {
            }
        }

        private static void AddText(XElement parent, string html)
        {
            if (html.Length == 0)
                return;

            // HTML white space, control characters included, collapses to single spaces.
            var text = Regex.Replace(WebUtility.HtmlDecode(html), @"[ \x00-\x1F\x7F]+", " ");
            if (text.Length > 0)
                parent.Add(new XElement(Xaml + "Run", new XAttribute("Text", AttributeText(text))));
        }

        /// <summary>A XAML attribute value starting with "{" would be read as a markup extension.</summary>
        private static string AttributeText(string value)
        {
            return value.StartsWith("{", StringComparison.Ordinal) ? "{}" + value : value;
        }
    }
}
