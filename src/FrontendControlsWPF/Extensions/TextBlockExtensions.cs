using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Frontend.Controls.WPF.Extensions
{
    public static class TextBlockExtensions
    {
        private static readonly Regex UrlPattern = new Regex(@"\b(?:https?://|www\.)\S+", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// Shows the text with each web address in it as a link that opens in the browser.
        /// </summary>
        public static void SetTextWithHyperlinks(this TextBlock textBlock, string text)
        {
            textBlock.Inlines.Clear();
            if (string.IsNullOrEmpty(text))
                return;

            var position = 0;
            foreach (Match match in UrlPattern.Matches(text))
            {
                if (match.Index > position)
                    textBlock.Inlines.Add(new Run(text.Substring(position, match.Index - position)));

                var address = match.Value.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + match.Value : match.Value;
                var link = new Hyperlink(new Run(match.Value));
                if (Uri.TryCreate(address, UriKind.Absolute, out var uri))
                {
                    link.NavigateUri = uri;
                    link.RequestNavigate += (sender, args) =>
                    {
                        Process.Start(new ProcessStartInfo(args.Uri.AbsoluteUri) { UseShellExecute = true });
                        args.Handled = true;
                    };
                }
                textBlock.Inlines.Add(link);
                position = match.Index + match.Length;
            }

            if (position < text.Length)
                textBlock.Inlines.Add(new Run(text.Substring(position)));
        }
    }
}
