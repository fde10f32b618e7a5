/*
 * Drives a Word document: start it, build text inside a range, turn the range into a table, fill
 * the header and footer, then show it or quit.
 */
using System;

namespace Integration.Word
{
    public interface IWordWrapper : IDisposable
    {
        void AddParagraphToRange(string text);
        void AppendBoldText(string text);
        void AppendHeader(string text, int style);
        void AppendText(string text);
        void BeginRange();
        void FillHeaderFooter(string headerText, string footerText);
        /// <summary>
        /// Splits the current range into table cells on separator, a tab by default; autofit is off
        /// by default.
        /// </summary>
        void RangeToTable(string separator = "\t", int format = 16, bool autofit = false);
        void Show();
        void Start();
        /// <summary>
        /// force sets whether Word is quit without further checks.
        /// </summary>
        void Quit(bool force);
    }
}
