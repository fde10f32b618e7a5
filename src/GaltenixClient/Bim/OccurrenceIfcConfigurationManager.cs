/*
 * Binds the shared IFC configuration manager to occurrences by supplying occurrence-specific
 * builder and external attribute manager factories.
 */
using Desktop.Common.Events;
using static Frontend.Infrastructure.Notification.Messenger;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using Integration.Ifc.Occurrences;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtenix.Client.Bim
{
    public class OccurrenceIfcConfigurationManager : IfcConfigurationManager, IOccurrenceIfcConfigurationManager
    {
        /// <summary>
        /// Both factories are passed straight through; all caching and selection logic lives in
        /// IfcConfigurationManager.
        /// </summary>
        public OccurrenceIfcConfigurationManager(Func<OccurrenceAttributeConfigurationBuilder> getConfigurationBuilder,
            Func<IfcExternalOccurrenceAttributeManager> getExternalAttributeManager)
            : base(getConfigurationBuilder, getExternalAttributeManager)
        { }
    }
}
