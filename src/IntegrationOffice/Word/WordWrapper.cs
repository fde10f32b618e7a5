using System;
using System.Runtime.InteropServices;
using Integration.Office;

namespace Integration.Word
{
    /// <summary>
    /// Writes a document in Microsoft Word by late-bound automation through the host's
    /// "Word.Application" ProgID (resolved as X#'s OleAutoObject does). Text is appended at the
    /// end of the document; the text added after BeginRange can be turned into a table.
    /// </summary>
    public class WordWrapper : IWordWrapper
    {
        private const string ProgId = "Word.Application";
        private const int WdDoNotSaveChanges = 0;
        private const int WdPromptToSaveChanges = -2;

        private dynamic application;
        private dynamic document;
        private int rangeStart;
        private bool disposed;

        public bool IsStarted => application != null;

        /// <summary>
        /// Starts a hidden Word with a new document. The messages of the exceptions are language
        /// keys.
        /// </summary>
        public virtual void Start()
        {
            // The host's automation object by its ProgID: the registered Word (or a stand-in).
            var word = new XSharp.OleAutoObject(ProgId);
            if (!word.fInit)
            {
                throw new WordWrapperException("LANG_MICROSOFT_WORD_IS_NOT_INSTALLED");
            }

            try
            {
                application = word.__ComObject;
                application.Visible = false;
                document = application.Documents.Add();
            }
            catch (Exception e)
            {
                Release();
                throw new WordWrapperException("LANG_UNABLE_TO_START_MICROSOFT_WORD", e);
            }
        }

        /// <summary>
        /// Marks the end of the document as the start of the range RangeToTable converts.
        /// </summary>
        public void BeginRange()
        {
            ThrowIfNotStarted();
            rangeStart = (int)document.Content.End - 1;
        }

        public void AddParagraphToRange(string text)
        {
            dynamic range = EndRange();
            range.InsertAfter(text ?? string.Empty);
            range.InsertParagraphAfter();
        }

        public void AppendText(string text)
        {
            EndRange().InsertAfter(text ?? string.Empty);
        }

        public void AppendBoldText(string text)
        {
            dynamic range = EndRange();
            range.InsertAfter(text ?? string.Empty);
            range.Font.Bold = 1;
        }

        /// <summary>
        /// A paragraph in one of Word's built-in styles (e.g. -2 for "Heading 1"); the range
        /// RangeToTable converts starts after it.
        /// </summary>
        public void AppendHeader(string text, int style)
        {
            dynamic range = EndRange();
            range.InsertAfter(text ?? string.Empty);
            range.Style = style;
            range.InsertParagraphAfter();
            BeginRange();
        }

        public void FillHeaderFooter(string headerText, string footerText)
        {
            ThrowIfNotStarted();
            dynamic section = document.Sections[1];
            section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = headerText ?? string.Empty;
            section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = footerText ?? string.Empty;
        }

        /// <summary>
        /// Turns the text added since BeginRange (or the last header or table) into a table: a row
        /// a paragraph, cells split on the separator; format is one of Word's table formats. The
        /// next range starts after the table.
        /// </summary>
        public void RangeToTable(string separator = "\t", int format = 16, bool autofit = false)
        {
            ThrowIfNotStarted();
            dynamic range = document.Range(rangeStart, (int)document.Content.End - 1);
            object fieldSeparator = separator == "\t" ? (object)WdTableFieldSeparator.wdSeparateByTabs : separator;
            dynamic table = range.ConvertToTable(fieldSeparator);
            table.AutoFormat(format);
            table.AutoFitBehavior(autofit ? WdAutoFitBehavior.wdAutoFitContent : WdAutoFitBehavior.wdAutoFitFixed);
            BeginRange();
        }

        public void Show()
        {
            ThrowIfNotStarted();
            application.Visible = true;
            application.Activate();
        }

        /// <summary>
        /// Ends Word; with force unsaved changes are dropped, else Word asks the user.
        /// </summary>
        public void Quit(bool force)
        {
            if (!IsStarted)
            {
                return;
            }

            try
            {
                application.Quit(force ? WdDoNotSaveChanges : WdPromptToSaveChanges);
            }
            catch (COMException)
            {
                // Word was closed by the user already.
            }

            Release();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A hidden Word is ended; one shown to the user stays open.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            if (IsStarted && !(bool)application.Visible)
            {
                Quit(true);
            }
            else
            {
                Release();
            }
        }

        private dynamic EndRange()
        {
            ThrowIfNotStarted();
            dynamic range = document.Content;
            range.Collapse(WdCollapseDirection.wdCollapseEnd);
            return range;
        }

        private void Release()
        {
            if (document != null && Marshal.IsComObject((object)document))
            {
                Marshal.FinalReleaseComObject((object)document);
            }

            if (application != null && Marshal.IsComObject((object)application))
            {
                Marshal.FinalReleaseComObject((object)application);
            }

            document = null;
            application = null;
        }

        private void ThrowIfNotStarted()
        {
            if (!IsStarted)
            {
                throw new WordWrapperException("LANG_MICROSOFT_WORD_IS_NOT_STARTED");
            }
        }
    }
}
