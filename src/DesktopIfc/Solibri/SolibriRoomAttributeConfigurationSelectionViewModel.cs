namespace Desktop.Ifc.Solibri
{
   using Desktop.Ifc.Solibri.AttributeConfigurations;
   using Frontend.Integration.AttributeConfiguration;
   using Integration.Concepts;
   using Integration.Concepts.Configurations;
   using Integration.Concepts.Syncing;
   using Integration.Ifc.Solibri;

   /// <summary>
   /// The solibri room attribute configuration selection view model.
   /// </summary>
   public class SolibriRoomAttributeConfigurationSelectionViewModel : RoomAttributeConfigurationSelectionViewModel
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SolibriRoomAttributeConfigurationSelectionViewModel"/> class.
      /// </summary>
      /// <param name="roomConfigurationManager">
      /// The room configuration manager.
      /// </param>
      /// <param name="roomAttributeManager">
      /// The room attribute manager.
      /// </param>
      /// <param name="roomConfigurationAttributeDefinitionManager">
      /// The room configuration attribute definition manager.
      /// </param>
      /// <param name="roomAttributeConfigurationBuilder">
      /// The room attribute configuration builder.
      /// </param>
      /// <param name="grouper">
      /// The attribute grouper.
      /// </param>
      /// <param name="registryPersister">
      /// The registry persister.
      /// </param>
      public SolibriRoomAttributeConfigurationSelectionViewModel(
         SolibriRoomConfigurationManager roomConfigurationManager, 
         SolibriRoomAttributeManager roomAttributeManager, 
         IConfigurationAttributeDefinitionManager<Domain.Room> roomConfigurationAttributeDefinitionManager, 
         SolibriRoomAttributeConfigurationBuilder roomAttributeConfigurationBuilder, 
         IAttributeConfigurationGrouper grouper, 
         ICategorySelectionRegistryPersister registryPersister)
         : base(
            roomConfigurationManager, 
            roomAttributeManager, 
            roomConfigurationAttributeDefinitionManager, 
            roomAttributeConfigurationBuilder, 
            grouper, 
            registryPersister)
      {
      }
   }
}
