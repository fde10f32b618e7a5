using Desktop.Common.MainViews;
using Desktop.Common.Panes;
using Desktop.Common.Perspective;
using Domain;
using Galtenix.Client.Shell.Consignation;
using Frontend.Infrastructure;
using System;
using System.Windows.Input;

namespace Galtenix.Client.MainViews.Consignation
{
    /// <summary>
    /// Describes the consignation main view (receiving the deliveries of locked orders); it needs
    /// consignation read rights to be shown.
    /// </summary>
    class ConsignationConfiguration : Configuration.ICustomViewConfiguration
    {
        private readonly IUserPermission userPermission;

        public ConsignationConfiguration(IUserPermission userPermission)
        {
            this.userPermission = userPermission;
        }

        public ModuleType ModuleType => ModuleType.Consignation;

        public string Title => Languages.Language.GetLang("LANG_CONSIGNATION");

        public bool AvailableToCurrentUser => userPermission.Has(Permission.ConsignationRead);

        public bool HasSidebarButton => true;

        public int DesiredOrder => 87;

        public SidebarState SidebarState => SidebarState.Open;

        public string IconResourceName => "PurchaseIconBw";

        public SidebarOverlapBehavior OverlapBehavior => SidebarOverlapBehavior.NoOverlap;

        public Key KeybindingKey { get; }

        public ModifierKeys KeybindingModifierKeys { get; }

        public Type ViewType => typeof(ConsignationView);
    }
}
