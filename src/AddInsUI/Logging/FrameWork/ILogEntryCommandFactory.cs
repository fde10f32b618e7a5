/*
 * Supplies the select and select-and-zoom commands for log entries, plus a callback hook that runs
 * before they act.
 */
using System;
using System.Windows.Input;

namespace AddIns.UI.Logging.FrameWork
{
    public interface ILogEntryCommandFactory
    {
        ICommand GenerateSelectCommand();
        ICommand GenerateSelectAndZoomCommand();
        void RegisterCloseParentDialogCallback(Action callback);
        void ClearCanSelectFunc();
    }
}
