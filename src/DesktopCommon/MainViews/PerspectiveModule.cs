using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Focus;
using Desktop.Common.Notification;
using Desktop.Common.Perspective;
using Desktop.Common.Toolbar;

namespace Desktop.Common.MainViews
{
    /// <summary>
    /// A perspective made from its configuration: it starts in the default layout; it reads its
    /// toolbar the first time it is chosen, when its panes' and commands' scope is its own.
    /// </summary>
    public class PerspectiveModule : ModuleBase<IPerspectiveViewConfiguration>, IPerspectiveModule
    {
        public PerspectiveModule(IPerspectiveViewConfiguration configuration, IViewsHandler views) : base(configuration)
        {
            Views = views;
            LayoutChoices = configuration.Layouts?.ToList() ?? new List<Layout>();
            CurrentLayout = configuration.DefaultLayout;
        }

        public override bool IsSelected
        {
            get => base.IsSelected;
            set
            {
                base.IsSelected = value;
                if (value && ToolbarConfiguration == null)
                    ToolbarConfiguration = Configuration.ToolbarConfiguration;
            }
        }

        public IViewsHandler Views { get; }

        public List<Layout> LayoutChoices { get; set; }

        public Layout CurrentLayout { get; set; }

        public IToolbarConfiguration ToolbarConfiguration { get; private set; }

        public IFocusRules FocusRules => Configuration.FocusRules;
    }
}
