// Stands in for Microsoft Excel (COM ProgID "Excel.Application"), a host program that cannot run
// here: a plain workbook model of the automation objects 001's ExcelWrapperBase drives late-bound
// (application, workbooks, worksheets, cells and ranges with their values and formats). It keeps
// what the code writes and shows nothing; the tests read the workbooks back through Started.
// Workbooks.Open reads the given .xlsx file's sheets and cell values (WorkbookFile.cs).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Excel
{
    [ProgId("Excel.Application")]
    public class Application
    {
        private static readonly List<Application> started = new List<Application>();

        public Application()
        {
            lock (started)
            {
                started.Add(this);
            }
            Workbooks = new Workbooks(this);
        }

        /// <summary>Every Excel started in this process, the last one last.</summary>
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

        public Workbooks Workbooks { get; }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        public bool ScreenUpdating { get; set; } = true;

        public bool HasQuit { get; private set; }

        public string Version => "16.0";

        public LanguageSettings LanguageSettings { get; } = new LanguageSettings();

        public WorksheetFunction WorksheetFunction { get; } = new WorksheetFunction();

        public void Quit()
        {
            HasQuit = true;
        }
    }

    public class LanguageSettings
    {
        /// <summary>By language kind (2: the user interface): en-US.</summary>
        public int this[int languageKind] => 1033;

        public LanguageSettings LanguageID => this;
    }

    public class WorksheetFunction
    {
        public double CountA(Range range) => range.CountValues();
    }

    public class Workbooks : IEnumerable<Workbook>
    {
        private readonly List<Workbook> items = new List<Workbook>();
        private readonly Application application;

        internal Workbooks(Application application) => this.application = application;

        public int Count => items.Count;

        public Workbook this[int index] => items[index - 1];

        public Workbook Add(object template = null)
        {
            var workbook = new Workbook(null);
            items.Add(workbook);
            return workbook;
        }

        /// <summary>Opens an .xlsx file by name: its sheets with their cell values.</summary>
        public Workbook Open(string fileName, object updateLinks = null, object readOnly = null)
        {
            var workbook = new Workbook(fileName) { ReadOnly = readOnly is bool b && b };
            items.Add(workbook);
            return workbook;
        }

        public IEnumerator<Workbook> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Workbook
    {
        internal Workbook(string fullName)
        {
            FullName = fullName;
            Worksheets = new Worksheets();
            if (fullName == null)
            {
                Worksheets.Add();
            }
            else
            {
                WorkbookFile.Read(fullName, Worksheets);
            }
        }

        public string FullName { get; }

        public bool ReadOnly { get; internal set; }

        public bool IsClosed { get; private set; }

        public Worksheets Worksheets { get; }

        public void Close(object saveChanges = null)
        {
            IsClosed = true;
        }
    }

    public class Worksheets : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> items = new List<Worksheet>();

        public int Count => items.Count;

        /// <summary>By position from 1 or by name.</summary>
        public Worksheet this[object index]
        {
            get
            {
                if (index is string name)
                {
                    return items.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                           ?? throw new COMException("No sheet named " + name);
                }

                return items[Convert.ToInt32(index) - 1];
            }
        }

        /// <summary>A new sheet before or after the given one, else at the front.</summary>
        public Worksheet Add(object before = null, object after = null)
        {
            var sheet = new Worksheet("Sheet" + (items.Count + 1));
            if (after is Worksheet a)
            {
                items.Insert(items.IndexOf(a) + 1, sheet);
            }
            else if (before is Worksheet b)
            {
                items.Insert(items.IndexOf(b), sheet);
            }
            else
            {
                items.Insert(0, sheet);
            }

            return sheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() => items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
