using System;
using System.Collections.Generic;
using System.Linq;

namespace Desktop.Common.MainViews
{
    /// <summary>The main views in the order they were added, and the one shown.</summary>
    public class ModuleManager : IModuleManager
    {
        private readonly List<IModule> modules = new List<IModule>();

        public IReadOnlyList<IModule> Modules => modules.AsReadOnly();

        public IModule CurrentModule { get; private set; }

        public event Action<ModuleChangingEventArgs> ModuleChanging;

        public event Action<IModule> ModuleChanged;

        public void AddModule(IModule module)
        {
            if (module == null) throw new ArgumentNullException(nameof(module));
            if (!modules.Contains(module))
                modules.Add(module);
        }

        public bool ChangeModule(IModule module)
        {
            if (module == null) throw new ArgumentNullException(nameof(module));
            if (!modules.Contains(module)) throw new ArgumentException("The module was not added", nameof(module));
            if (ReferenceEquals(module, CurrentModule)) return true;

            var args = new ModuleChangingEventArgs(CurrentModule, module);
            ModuleChanging?.Invoke(args);
            if (args.Cancel) return false;

            if (CurrentModule != null) CurrentModule.IsSelected = false;
            CurrentModule = module;
            module.IsSelected = true;
            ModuleChanged?.Invoke(module);
            return true;
        }
    }
}
