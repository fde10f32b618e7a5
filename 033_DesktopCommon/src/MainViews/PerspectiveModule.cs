using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Focus;
using Desktop.Common.Notification;
using Desktop.Common.Perspective;
using Desktop.Common.Toolbar;

namespace Desktop.Common.MainViews
{
    /// <summary>A perspective made from its configuration: it starts in the default layout with the configured toolbar.</summary>
    public class PerspectiveModule : ModuleBase<IPerspectiveViewConfiguration>, IPerspectiveModule
    {
        public PerspectiveModule(IPerspectiveViewConfiguration configuration, IViewsHandler views) : base(configuration)
        {
            Views = views;
            LayoutChoices = configuration.Layouts?.ToList() ?? new List<Layout>();
            CurrentLayout = configuration.DefaultLayout;
            ToolbarConfiguration = configuration.ToolbarConfiguration;
        }

        public IViewsHandler Views { get; }

        public List<Layout> LayoutChoices { get; set; }

        public Layout CurrentLayout { get; set; }

        public IToolbarConfiguration ToolbarConfiguration { get; }

        public IFocusRules FocusRules => Configuration.FocusRules;
    }
}
