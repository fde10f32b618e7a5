namespace Desktop.Ifc.Solibri.AttributeConfigurations
{
   using System;

   using Desktop.Ifc.AttributeConfigurations;

   using Domain;

   using Integration.Concepts.Configurations;
   using Integration.Ifc.Solibri;

   /// <summary>
   /// The solibri room configuration manager.
   /// </summary>
   public class SolibriRoomConfigurationManager : IfcConfigurationManager, IRoomConfigurationManager
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SolibriRoomConfigurationManager"/> class.
      /// </summary>
      /// <param name="getConfigurationBuilder">
      /// The get configuration builder.
      /// </param>
      /// <param name="getExternalAttributeManager">
      /// The get external attribute manager.
      /// </param>
      public SolibriRoomConfigurationManager(
         Func<SolibriRoomAttributeConfigurationBuilder> getConfigurationBuilder, 
         Func<SolibriRoomAttributeManager> getExternalAttributeManager)
         : base(getConfigurationBuilder, getExternalAttributeManager)
      {
      }
   }
}
