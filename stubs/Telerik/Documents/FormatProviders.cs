// Stands in for Telerik.Windows.Documents.FormatProviders and .Txt (Telerik UI for WPF): the
// contract of a document format, the registry of formats by file extension, and plain text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.FormatProviders
{
    public interface IDocumentFormatProvider
    {
        string Name { get; }

        IEnumerable<string> SupportedExtensions { get; }

        RadDocument Import(Stream input);

        void Export(RadDocument document, Stream output);
    }

    public interface ITextBasedDocumentFormatProvider : IDocumentFormatProvider
    {
        RadDocument Import(string input);

        string Export(RadDocument document);
    }

    public abstract class TextBasedFormatProviderBase : ITextBasedDocumentFormatProvider
    {
        public abstract string Name { get; }

        public abstract IEnumerable<string> SupportedExtensions { get; }

        public abstract RadDocument Import(string input);

        public abstract string Export(RadDocument document);

        public RadDocument Import(Stream input)
        {
            using var reader = new StreamReader(input, Encoding.UTF8, true, 4096, true);
            return Import(reader.ReadToEnd());
        }

        public void Export(RadDocument document, Stream output)
        {
            using var writer = new StreamWriter(output, new UTF8Encoding(false), 4096, true);
            writer.Write(Export(document));
        }
    }

    public static class DocumentFormatProvidersManager
    {
        private static readonly List<IDocumentFormatProvider> Providers = new List<IDocumentFormatProvider>();

        public static IEnumerable<IDocumentFormatProvider> FormatProviders
        {
            get { lock (Providers) return Providers.ToList(); }
        }

        public static void RegisterFormatProvider(IDocumentFormatProvider provider)
        {
            lock (Providers) Providers.Add(provider);
        }

        /// <summary>
        /// The first registered provider for the extension, given with or without its dot; null if none.
        /// </summary>
        public static IDocumentFormatProvider GetProviderByExtension(string extension)
        {
            var wanted = Normalize(extension);
            lock (Providers) return Providers.FirstOrDefault(p => p.SupportedExtensions.Any(e => Normalize(e) == wanted));
        }

        private static string Normalize(string extension) => (extension ?? string.Empty).TrimStart('.').ToLowerInvariant();
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    /// <summary>
    /// Plain text: one line a paragraph; import makes a paragraph of each line.
    /// </summary>
    public class TxtFormatProvider : TextBasedFormatProviderBase
    {
        public override string Name => "TxtFormatProvider";

        public override IEnumerable<string> SupportedExtensions => new[] { ".txt" };

        public override RadDocument Import(string input)
        {
            var flow = new System.Windows.Documents.FlowDocument();
            var lines = (input ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            foreach (var line in lines)
            {
                flow.Blocks.Add(new Paragraph(new Run(line)));
            }
            return new RadDocument(flow);
        }

        public override string Export(RadDocument document)
        {
            var lines = new List<string>();
            CollectLines(document.FlowDocument.Blocks, lines);
            return string.Join(Environment.NewLine, lines);
        }

        private static void CollectLines(IEnumerable<Block> blocks, List<string> lines)
        {
            foreach (var block in blocks)
            {
                switch (block)
                {
                    case Paragraph paragraph:
                        lines.Add(new TextRange(paragraph.ContentStart, paragraph.ContentEnd).Text);
                        break;
                    case List list:
                        foreach (var item in list.ListItems) CollectLines(item.Blocks, lines);
                        break;
                    case Section section:
                        CollectLines(section.Blocks, lines);
                        break;
                    case Table table:
                        foreach (var row in table.RowGroups.SelectMany(g => g.Rows))
                        {
                            lines.Add(string.Join("\t", row.Cells.Select(c => new TextRange(c.ContentStart, c.ContentEnd).Text.TrimEnd('\r', '\n'))));
                        }
                        break;
                }
            }
        }
    }
}
