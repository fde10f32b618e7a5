namespace Desktop.Ifc.AttributeConfigurations
{
   using System;

   using Galtenix.Client.Bim;

   using Integration.Concepts.Configurations;
   using Integration.Ifc.Occurrences;

   /// <summary>
   /// The ifc occurrence configuration provider.
   /// </summary>
   public class IfcOccurrenceConfigurationManager : IfcConfigurationManager, IOccurrenceConfigurationManager
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="IfcOccurrenceConfigurationManager"/> class.
      /// </summary>
      /// <param name="getConfigurationBuilder">
      /// The get configuration builder.
      /// </param>
      /// <param name="getExternalAttributeManager">
      /// The get external attribute manager.
      /// </param>
      public IfcOccurrenceConfigurationManager(Func<OccurrenceAttributeConfigurationBuilder> getConfigurationBuilder, Func<IfcExternalOccurrenceAttributeManager> getExternalAttributeManager)
         : base(getConfigurationBuilder, getExternalAttributeManager)
      {
      }
   }
}
