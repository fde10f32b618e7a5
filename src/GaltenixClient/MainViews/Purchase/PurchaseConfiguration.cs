using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Domain;
using Galtenix.Client.Shell.Purchase;
using Frontend.Infrastructure;
using System;
using System.Windows.Input;

namespace Galtenix.Client.MainViews.Purchase
{
    /// <summary>
    /// Describes the purchase main view (tree of tenders, offers, agreements and orders); it needs
    /// tender read rights to be shown.
    /// </summary>
    class PurchaseConfiguration : Configuration.ICustomViewConfiguration
    {
        private readonly IUserPermission userPermission;

        public PurchaseConfiguration(IUserPermission userPermission)
        {
            this.userPermission = userPermission;
        }

        public ModuleType ModuleType => ModuleType.Purchase;

        public string Title => Languages.Language.GetLang("LANG_PURCHASE");

        public bool AvailableToCurrentUser => userPermission.Has(Permission.TenderRead);

        public bool HasSidebarButton => true;

        public int DesiredOrder => 86;

        public SidebarState SidebarState => SidebarState.Open;

        public string IconResourceName => "PurchaseIconBw";

        public SidebarOverlapBehavior OverlapBehavior => SidebarOverlapBehavior.NoOverlap;

        public Key KeybindingKey { get; }

        public ModifierKeys KeybindingModifierKeys { get; }

        public Type ViewType => typeof(PurchaseView);
    }
}
