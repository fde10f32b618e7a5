// Stands in for Microsoft Word (COM ProgID "Word.Application"), a host program that cannot run
// here: a plain document model of the automation objects 001's WordWrapper drives late-bound
// (documents as text of paragraphs ending in '\r', ranges over it, the primary header and footer,
// tables made from text). It keeps what the code writes and shows nothing; the tests read the
// documents back through Started.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Word
{
    [ProgId("Word.Application")]
    public class Application
    {
        private static readonly List<Application> started = new List<Application>();

        public Application()
        {
            lock (started)
            {
                started.Add(this);
            }
        }

        /// <summary>Every Word started in this process, the last one last.</summary>
        public static IReadOnlyList<Application> Started
        {
            get
            {
                lock (started)
                {
                    return started.ToArray();
                }
            }
        }

        public Documents Documents { get; } = new Documents();

        public bool Visible { get; set; }

        public bool IsActive { get; private set; }

        /// <summary>The save option Quit was given, null while Word runs.</summary>
        public object QuitWith { get; private set; }

        public void Activate()
        {
            IsActive = true;
        }

        public void Quit(object saveChanges = null)
        {
            QuitWith = saveChanges ?? 0;
        }
    }

    public class Documents : List<Document>
    {
        public Document Add(object template = null)
        {
            var document = new Document();
            base.Add(document);
            return document;
        }
    }

    public class Document
    {
        /// <summary>The text; it always ends with the final paragraph mark.</summary>
        public string Text { get; internal set; } = "\r";

        /// <summary>The styles set on ranges, by the range's start.</summary>
        public Dictionary<int, object> Styles { get; } = new Dictionary<int, object>();

        /// <summary>The ranges made bold, as start and end.</summary>
        public List<(int Start, int End)> Bold { get; } = new List<(int, int)>();

        public List<Table> Tables { get; } = new List<Table>();

        public Sections Sections { get; }

        public Document()
        {
            Sections = new Sections(new Section(this));
        }

        public IReadOnlyList<string> Paragraphs => Text.Split('\r').Take(Text.Split('\r').Length - 1).ToList();

        public Range Content => new Range(this, 0, Text.Length);

        public Range Range(int start, int end) => new Range(this, start, end);

        internal void Insert(int position, string text)
        {
            Text = Text.Insert(position, text);
        }
    }

    /// <summary>Word counts sections from 1.</summary>
    public class Sections
    {
        private readonly Section[] items;

        internal Sections(params Section[] items) => this.items = items;

        public int Count => items.Length;

        public Section this[int index] => items[index - 1];
    }

    public class Section
    {
        internal Section(Document document)
        {
            Headers = new HeadersFooters(document);
            Footers = new HeadersFooters(document);
        }

        public HeadersFooters Headers { get; }

        public HeadersFooters Footers { get; }
    }

    public class HeadersFooters
    {
        private readonly Dictionary<int, HeaderFooter> items = new Dictionary<int, HeaderFooter>();
        private readonly Document document;

        internal HeadersFooters(Document document) => this.document = document;

        /// <summary>By kind (1: the primary one).</summary>
        public HeaderFooter this[object index]
        {
            get
            {
                var kind = Convert.ToInt32(index);
                if (!items.TryGetValue(kind, out var item))
                {
                    items[kind] = item = new HeaderFooter();
                }

                return item;
            }
        }
    }

    public class HeaderFooter
    {
        public TextRange Range { get; } = new TextRange();
    }

    /// <summary>The text of a header or footer.</summary>
    public class TextRange
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Table
    {
        internal Table(IReadOnlyList<IReadOnlyList<string>> rows) => Rows = rows;

        /// <summary>The cells' text, row by row.</summary>
        public IReadOnlyList<IReadOnlyList<string>> Rows { get; }

        public object Format { get; private set; }

        public object AutoFit { get; private set; }

        public void AutoFormat(object format = null)
        {
            Format = format;
        }

        public void AutoFitBehavior(object behavior)
        {
            AutoFit = behavior;
        }
    }

    public class Range
    {
        private readonly Document document;

        internal Range(Document document, int start, int end)
        {
            this.document = document;
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public string Text => document.Text.Substring(Start, End - Start);

        public Font Font => new Font(document, this);

        public object Style
        {
            get => document.Styles.TryGetValue(Start, out var style) ? style : null;
            set => document.Styles[Start] = value;
        }

        /// <summary>0: to the end, else to the start. A range at the document's end stays before its final mark.</summary>
        public void Collapse(object direction = null)
        {
            if (Convert.ToInt32(direction ?? 1) == 0)
            {
                Start = End = Math.Min(End, document.Text.Length - 1);
            }
            else
            {
                End = Start;
            }
        }

        /// <summary>The text goes after the range, which grows over it.</summary>
        public void InsertAfter(string text)
        {
            document.Insert(End, text);
            End += text.Length;
        }

        public void InsertParagraphAfter()
        {
            InsertAfter("\r");
        }

        /// <summary>Each paragraph of the range becomes a row, its text split on the separator (1: tabs) its cells.</summary>
        public Table ConvertToTable(object separator = null)
        {
            var split = separator is string s ? s : "\t";
            var rows = Text.TrimEnd('\r').Split('\r').Select(p => (IReadOnlyList<string>)p.Split(split)).ToList();
            var table = new Table(rows);
            document.Tables.Add(table);
            return table;
        }
    }

    public class Font
    {
        private readonly Document document;
        private readonly Range range;

        internal Font(Document document, Range range)
        {
            this.document = document;
            this.range = range;
        }

        public int Bold
        {
            set
            {
                if (value != 0)
                {
                    document.Bold.Add((range.Start, range.End));
                }
            }
        }
    }
}
