namespace Desktop.Ifc.AttributeConfigurations
{
   using System;

   using Frontend.Infrastructure;
   using Frontend.Infrastructure.Notification;

   using Integration.Concepts;
   using Integration.Concepts.Configurations;
   using Integration.Ifc;

   /// <summary>
   /// The ifc configuration manager.
   /// </summary>
   public abstract class IfcConfigurationManager : ConfigurationManager
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="IfcConfigurationManager"/> class.
      /// </summary>
      /// <param name="getConfigurationBuilder">
      /// The get configuration builder.
      /// </param>
      /// <param name="getExternalAttributeManager">
      /// The get external attribute manager.
      /// </param>
      protected IfcConfigurationManager(Func<IAttributeConfigurationBuilderWrite> getConfigurationBuilder, Func<IfcExternalAttributeManager> getExternalAttributeManager)
         : base(getConfigurationBuilder, getExternalAttributeManager)
      {
         // The subscription is made once per manager instance and is never removed in this class.
         Messenger.GlobalMessenger.SubscribeTo<CacheClearEvent>(
            ccEvent =>
               {
                  // Clearing the builder drops the one built before the cache was cleared. Cached
                  // sets are invalidated in the same step, so the next read cannot return stale
                  // configurations.
                  this.ConfigurationBuilder = null;
                  this.InvalidateCachedAttributeConfigurations();
               });
      }
   }
}
