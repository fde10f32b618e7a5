using System;
using System.Collections.Generic;

namespace Desktop.Common.MainViews
{
    /// <summary>Holds the main views (modules) and which one is shown; a switch can be cancelled.</summary>
    public interface IModuleManager
    {
        IReadOnlyList<IModule> Modules { get; }

        IModule CurrentModule { get; }

        /// <summary>Raised before a switch; a handler may cancel it.</summary>
        event Action<ModuleChangingEventArgs> ModuleChanging;

        event Action<IModule> ModuleChanged;

        void AddModule(IModule module);

        /// <summary>Shows the module unless a ModuleChanging handler cancels; returns whether it is shown.</summary>
        bool ChangeModule(IModule module);
    }

    public class ModuleChangingEventArgs
    {
        public ModuleChangingEventArgs(IModule oldModule, IModule newModule)
        {
            OldModule = oldModule;
            NewModule = newModule;
        }

        public IModule OldModule { get; }

        public IModule NewModule { get; }

        public bool Cancel { get; set; }
    }
}
