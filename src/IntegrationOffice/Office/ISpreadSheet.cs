/*
 * A spreadsheet session that exposes a writer and a reader, and controls starting, showing and
 * quitting it and which file it opens.
 */
using System;

namespace Integration.Office
{
    public interface ISpreadSheet : IDisposable
    {
        ISpreadSheetWriter Writer { get; }
        ISpreadSheetReader Reader { get; }
        /// <summary>
        /// Set once StartExcel has run.
        /// </summary>
        bool IsStarted { get; }
        void StartExcel();
        void ShowExcel();
        void Quit();
        bool SetFilePathToOpen(string newFilePath, bool readOnly);
    }
}
