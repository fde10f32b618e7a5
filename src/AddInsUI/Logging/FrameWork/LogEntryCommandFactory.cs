/*
 * Provides one shared select command and one shared select-and-zoom command, whose argument is
 * either a single instance id or a sequence of ids, and forwards it to the instance selector.
 * Before acting, each command runs the registered close-parent-dialog callback, and afterwards it
 * drops that callback. A registered callback therefore fires for at most one command run until it
 * is registered again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Frontend.Infrastructure.Commands;
using AddIns.UI.ModelInteraction;

namespace AddIns.UI.Logging.FrameWork
{
    internal sealed class LogEntryCommandFactory : ILogEntryCommandFactory
    {
        private readonly ICommand selectCommand;
        private readonly ICommand zoomCommand;
        private Action closeParentDialogCallback;
        private readonly IInstanceSelector instanceSelector;
        
        public LogEntryCommandFactory(IInstanceSelector instanceSelector)
        {
            this.instanceSelector = instanceSelector;
            // Starts as a no-op so the commands can run before any callback is registered.
            closeParentDialogCallback = () => {};
            selectCommand = new DelegateCommand(args =>
            {
                SelectInstances(args);
            });
            zoomCommand = new DelegateCommand(args =>
            {
                SelectAndZoomToInstances(args);
            });
        }

        public void RegisterCloseParentDialogCallback(Action callback)
        {
            // A null callback is ignored and the current one is kept.
            if (callback != null)
            {
                closeParentDialogCallback = callback;
            }
        }

        public void ClearCanSelectFunc()
        {
            // Puts back a no-op callback, replacing whatever was registered or dropped.
            closeParentDialogCallback = () => { };
        }

        /// <summary>
        /// Returns the same instance on every call, so all entries share it.
        /// </summary>
        public ICommand GenerateSelectCommand()
        {
            return selectCommand;
        }
        public ICommand GenerateSelectAndZoomCommand()
        {
            return zoomCommand;
        }

        private void SelectInstances(object args)
        {
            closeParentDialogCallback?.Invoke();

            // A string is not an IEnumerable<string>, so a single id reaches the second case; any
            // other argument selects nothing, although the callback has already run and is still
            // dropped.
            switch (args)
            { 
                case IEnumerable<string> instanceIds:
                    instanceSelector.SelectInstances(instanceIds);
                    break;
                case string singleInstanceId:
                    instanceSelector.SelectInstance(singleInstanceId);
                    break;
            }
            
            
            RemoveCanCloseCallback();
        }
        
        private void SelectAndZoomToInstances(object args)
        {
            closeParentDialogCallback?.Invoke();
            
            switch (args)
            {
                case IEnumerable<string> instanceIds:
                    instanceSelector.SelectAndZoomTo(instanceIds);
                    break;
                case string singleInstanceId:
                    instanceSelector.SelectAndZoomTo(new[] { singleInstanceId});
                    break;
            }
            
            RemoveCanCloseCallback();
        }
        private void RemoveCanCloseCallback()
        {
            closeParentDialogCallback = null;
        }
    }
}
