using System;
using System.Windows.Input;
using Desktop.Common.Perspective;

namespace Desktop.Common.MainViews
{
    /// <summary>
    /// A module made from a configuration of type TConfiguration; the view registration picks the
    /// module type by this type argument.
    /// </summary>
    public abstract class ModuleBase<TConfiguration> : IModule where TConfiguration : IViewConfiguration
    {
        protected ModuleBase(TConfiguration configuration)
        {
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public TConfiguration Configuration { get; }

        public ModuleType ModuleType => Configuration.ModuleType;

        public string Title => Configuration.Title;

        public string IconResourceName => Configuration.IconResourceName;

        public virtual bool IsSelected { get; set; }

        public bool HasMainButton => Configuration.HasSidebarButton;

        public int MainButtonDesiredOrder => Configuration.DesiredOrder;

        public SidebarState SidebarState => Configuration.SidebarState;

        public SidebarOverlapBehavior OverlapBehavior => Configuration.OverlapBehavior;

        public Type ViewConfigurationType => Configuration.GetType();

        public Key KeybindingKey => Configuration.KeybindingKey;

        public ModifierKeys KeybindingModifiers => Configuration.KeybindingModifierKeys;
    }
}
