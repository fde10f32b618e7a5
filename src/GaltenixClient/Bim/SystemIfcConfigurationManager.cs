/*
 * Binds the shared IFC configuration manager to systems by supplying system-specific builder and
 * external attribute manager factories.
 */
using Desktop.Common.Events;
using static Frontend.Infrastructure.Notification.Messenger;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using Integration.Ifc.Systems;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtenix.Client.Bim
{
    public class SystemIfcConfigurationManager : IfcConfigurationManager, ISystemIfcConfigurationManager
    {
        /// <summary>
        /// Both factories are passed straight through; all caching and selection logic lives in
        /// IfcConfigurationManager.
        /// </summary>
        public SystemIfcConfigurationManager(Func<SystemAttributeConfigurationBuilder> getConfigurationBuilder,
            Func<IfcExternalSystemAttributeManager> getExternalAttributeManager)
            : base(getConfigurationBuilder, getExternalAttributeManager)
        { }
    }
}
