namespace Desktop.Ifc.AttributeConfigurations
{
   using System;

   using Galtenix.Client.Bim;

   using Integration.Concepts.Configurations;
   using Integration.Ifc.Systems;

   /// <summary>
   /// The ifc system configuration manager.
   /// </summary>
   public class IfcSystemConfigurationManager : IfcConfigurationManager, ISystemConfigurationManager
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="IfcSystemConfigurationManager"/> class.
      /// </summary>
      /// <param name="getConfigurationBuilder">
      /// The get configuration builder.
      /// </param>
      /// <param name="getExternalAttributeManager">
      /// The get external attribute manager.
      /// </param>
      public IfcSystemConfigurationManager(Func<SystemAttributeConfigurationBuilder> getConfigurationBuilder, Func<IfcExternalSystemAttributeManager> getExternalAttributeManager)
         : base(getConfigurationBuilder, getExternalAttributeManager)
      {
      }
   }
}
