/*
 * Binds the shared IFC configuration manager to rooms by supplying room-specific builder and
 * external attribute manager factories.
 */
using Desktop.Common.Events;
using static Frontend.Infrastructure.Notification.Messenger;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using Integration.Ifc.Room;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtenix.Client.Bim
{
    public class RoomIfcConfigurationManager : IfcConfigurationManager, IRoomIfcConfigurationManager
    {
        /// <summary>
        /// Both factories are passed straight through; all caching and selection logic lives in
        /// IfcConfigurationManager.
        /// </summary>
        public RoomIfcConfigurationManager(Func<RoomAttributeConfigurationBuilder> getConfigurationBuilder,
            Func<IfcExternalRoomAttributeManager> getExternalAttributeManager)
            : base(getConfigurationBuilder, getExternalAttributeManager)
        { }
    }
}
