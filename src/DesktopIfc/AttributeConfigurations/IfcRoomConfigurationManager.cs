namespace Desktop.Ifc.AttributeConfigurations
{
   using System;

   using Galtenix.Client.Bim;

   using Integration.Concepts.Configurations;
   using Integration.Ifc.Configuration;
   using Integration.Ifc.Room;

   /// <summary>
   /// The ifc room configuration manager.
   /// </summary>
   public class IfcRoomConfigurationManager : IfcConfigurationManager, IRoomConfigurationManager, IRoomIfcConfigurationManager
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="IfcRoomConfigurationManager"/> class.
      /// </summary>
      /// <param name="getConfigurationBuilder">
      /// The get configuration builder.
      /// </param>
      /// <param name="getExternalAttributeManager">
      /// The get external attribute manager.
      /// </param>
      public IfcRoomConfigurationManager(Func<RoomAttributeConfigurationBuilder> getConfigurationBuilder, Func<IfcExternalRoomAttributeManager> getExternalAttributeManager)
         : base(getConfigurationBuilder, getExternalAttributeManager)
      {
      }
   }
}
