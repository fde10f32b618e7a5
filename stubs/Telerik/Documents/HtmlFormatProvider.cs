// Stands in for Telerik.Windows.Documents.FormatProviders.Html (Telerik UI for WPF): HTML import
// and export of a RadDocument (its FlowDocument) with the export and import settings the callers
// set, and HtmlDataProvider, which binds a RadRichTextBox's document to an HTML string.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.FormatProviders.Html
{
    public enum StylesExportMode
    {
        Classes,
        Inline
    }

    public enum StyleRepositoryExportMode
    {
        ExportStylesAsCssClasses,
        DontExportStyles
    }

    public enum DocumentExportLevel
    {
        Document,
        Fragment
    }

    /// <summary>
    /// CSS properties left out of the export, by element name ("body", "p", "span", "ul", "ol", ...).
    /// </summary>
    public class PropertiesToIgnoreCollection
    {
        private readonly Dictionary<string, List<string>> byElement = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public List<string> this[string elementName]
        {
            get
            {
                if (!byElement.TryGetValue(elementName, out var list))
                {
                    list = new List<string>();
                    byElement[elementName] = list;
                }
                return list;
            }
        }

        internal bool IsIgnored(string elementName, string property) =>
            byElement.TryGetValue(elementName, out var list) && list.Contains(property, StringComparer.OrdinalIgnoreCase);
    }

    public class HtmlExportSettings
    {
        public bool ExportEmptyDocumentAsEmptyString { get; set; }

        /// <summary>
        /// The stand-in writes formatting inline in either mode.
        /// </summary>
        public StylesExportMode StylesExportMode { get; set; } = StylesExportMode.Classes;

        public StyleRepositoryExportMode StyleRepositoryExportMode { get; set; } = StyleRepositoryExportMode.ExportStylesAsCssClasses;

        public DocumentExportLevel DocumentExportLevel { get; set; } = DocumentExportLevel.Document;

        public PropertiesToIgnoreCollection PropertiesToIgnore { get; } = new PropertiesToIgnoreCollection();
    }

    public class HtmlImportSettings
    {
        /// <summary>
        /// Text whose HTML names no font family or size takes the document's default ones.
        /// </summary>
        public bool UseDefaultStylesheetForFontProperties { get; set; }
    }

    public class HtmlFormatProvider : TextBasedFormatProviderBase
    {
        public HtmlExportSettings ExportSettings { get; set; } = new HtmlExportSettings();

        public HtmlImportSettings ImportSettings { get; set; } = new HtmlImportSettings();

        public override string Name => "HtmlFormatProvider";

        public override IEnumerable<string> SupportedExtensions => new[] { ".html", ".htm" };

        public override RadDocument Import(string input) => new RadDocument(new HtmlImporter(ImportSettings).Import(input ?? string.Empty));

        public override string Export(RadDocument document) => new HtmlExporter(ExportSettings).Export(document.FlowDocument);
    }

    /// <summary>
    /// Keeps a RadRichTextBox's document and the Html property in step: setting Html imports it into
    /// the editor, and each edit exports the document back to Html.
    /// </summary>
    public class HtmlDataProvider : FrameworkElement
    {
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.Register(
            nameof(Html), typeof(string), typeof(HtmlDataProvider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnHtmlChanged));

        private RadRichTextBox richTextBox;
        private ITextBasedDocumentFormatProvider formatProvider = new HtmlFormatProvider();
        private bool updating;

        public string Html
        {
            get => (string)GetValue(HtmlProperty);
            set => SetValue(HtmlProperty, value);
        }

        public ITextBasedDocumentFormatProvider FormatProvider
        {
            get => formatProvider;
            set => formatProvider = value ?? new HtmlFormatProvider();
        }

        public RadRichTextBox RichTextBox
        {
            get => richTextBox;
            set
            {
                if (richTextBox != null) richTextBox.DocumentContentChanged -= OnDocumentContentChanged;
                richTextBox = value;
                if (richTextBox == null) return;
                richTextBox.DocumentContentChanged += OnDocumentContentChanged;
                if (Html != null) ImportIntoEditor(Html);
            }
        }

        private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var provider = (HtmlDataProvider)d;
            if (!provider.updating) provider.ImportIntoEditor((string)e.NewValue);
        }

        private void ImportIntoEditor(string html)
        {
            if (richTextBox == null) return;
            updating = true;
            try
            {
                richTextBox.Document = formatProvider.Import(html ?? string.Empty);
            }
            finally
            {
                updating = false;
            }
        }

        private void OnDocumentContentChanged(object sender, EventArgs e)
        {
            if (updating) return;
            updating = true;
            try
            {
                Html = formatProvider.Export(richTextBox.Document);
            }
            finally
            {
                updating = false;
            }
        }
    }
}
