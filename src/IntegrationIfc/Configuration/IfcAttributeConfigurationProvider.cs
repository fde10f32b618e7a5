/*
 * Gives one access point to the current attribute configurations for articles, rooms, systems and
 * occurrences, and hands each request to that kind's own configuration manager. Each manager is
 * held behind Lazy, so it is only created when first used. Validation always checks rooms. It
 * checks articles and occurrences only when the user may read equipment, and systems only when the
 * user may read systems. It stops at the first invalid configuration and returns a localized
 * message. Invalidation goes to all four managers.
 */
namespace Integration.Ifc.Configuration
{
  using Domain;
  using Integration.Concepts;
  using Integration.Concepts.Configurations;
  using Integration.Concepts.Configurations.Providers;
  using Integration.Concepts.ExternalDataSources;
  using Languages;
  using System;

  public class IfcAttributeConfigurationProvider : IIfcConfigurationProvider, IGetArticleAttributeConfiguration, IGetRoomAttributeConfiguration,
    IGetSystemAttributeConfiguration, IGetOccurrenceAttributeConfiguration
  {
    private readonly IUserPermission userPermission;
    /// <summary>
    /// Because these are Lazy, building this provider creates none of the managers; each is created
    /// on first access to Value and that instance is reused afterwards.
    /// </summary>
    private readonly Lazy<IArticleConfigurationManager> articleConfigurationProvider;
    private readonly Lazy<IRoomConfigurationManager> roomConfigurationProvider;
    private readonly Lazy<IOccurrenceConfigurationManager> occurrenceConfigurationProvider;
    private readonly Lazy<ISystemConfigurationManager> systemConfigurationProvider;

    public IfcAttributeConfigurationProvider( IUserPermission userPermission,
      Lazy<IArticleConfigurationManager> articleConfigurationProvider, Lazy<IRoomConfigurationManager> roomConfigurationProvider,
      Lazy<IOccurrenceConfigurationManager> occurrenceConfigurationProvider, Lazy<ISystemConfigurationManager> systemConfigurationProvider )
    {
      this.userPermission = userPermission;
      this.articleConfigurationProvider = articleConfigurationProvider;
      this.roomConfigurationProvider = roomConfigurationProvider;
      this.occurrenceConfigurationProvider = occurrenceConfigurationProvider;
      this.systemConfigurationProvider = systemConfigurationProvider;
    }

    public IAttributeConfiguration GetCurrentArticleAttributeConfiguration() => articleConfigurationProvider.Value.GetConfiguration();

    public IAttributeConfiguration GetCurrentRoomAttributeConfiguration() => roomConfigurationProvider.Value.GetConfiguration();

    public IAttributeConfiguration GetCurrentSystemAttributeConfiguration() => systemConfigurationProvider.Value.GetConfiguration();

    public IAttributeConfiguration GetCurrentOccurrenceAttributeConfiguration() => occurrenceConfigurationProvider.Value.GetConfiguration();

    /// <summary>
    /// A configuration that is not IAttributeConfigurationExtended fails the pattern match and so
    /// counts as valid. Example: room valid, article invalid, user has equipment read rights, so
    /// the article message is returned; without those rights the article and occurrence checks are
    /// skipped.
    /// </summary>
    public bool IsAllCurrentAttributeConfigurationsValid( out string errorMessage )
    {
      // An out parameter must be assigned on every path; it stays null whenever true is returned.
      errorMessage = null;

      // Room
      if( GetCurrentRoomAttributeConfiguration() is IAttributeConfigurationExtended roomConfiguration && !roomConfiguration.IsValid )
      {
        errorMessage = Language.GetLang( "LANG_INVALID_ROOM_CONFIGURATION_INSTRUCTION" );
        return false;
      }

      // Article
      if( userPermission.EquipmentRights.HasReadPermission() )
      {
        // The occurrence check sits inside the equipment permission block, so users without
        // equipment read rights skip both the article and occurrence checks.
        if( GetCurrentArticleAttributeConfiguration() is IAttributeConfigurationExtended equipmentConfiguration && !equipmentConfiguration.IsValid )
        {
          errorMessage = Language.GetLang( "LANG_INVALID_ARTICLE_CONFIGURATION_IS_SELECTED" );
          return false;
        }

        // Occurrence
        if( GetCurrentOccurrenceAttributeConfiguration() is IAttributeConfigurationExtended occurrenceConfiguration && !occurrenceConfiguration.IsValid )
        {
          errorMessage = Language.GetLang( "LANG_INVALID_OCCURRENCE_CONFIGURATION" );
          return false;
        }
      }

      // System
      if( userPermission.SystemRights.HasReadPermission() )
      {
        // Reached only when the room and, where permitted, article and occurrence checks all
        // passed.
        if( GetCurrentSystemAttributeConfiguration() is IAttributeConfigurationExtended systemConfiguration && !systemConfiguration.IsValid )
        {
          errorMessage = Language.GetLang( "LANG_INVALID_SYSTEM_CONFIGURATION" );
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Reading Value on each field creates any manager not yet created, so all four are
    /// instantiated here even if none was used before.
    /// </summary>
    public void InvalidateCachedAttributeConfigurations()
    {
      articleConfigurationProvider.Value.InvalidateCachedAttributeConfigurations();
      roomConfigurationProvider.Value.InvalidateCachedAttributeConfigurations();
      occurrenceConfigurationProvider.Value.InvalidateCachedAttributeConfigurations();
      systemConfigurationProvider.Value.InvalidateCachedAttributeConfigurations();
    }
  }
}
