/*
 * Builds room attribute configurations for Bimplus on top of AttributeConfigurationBuilder. The
 * constructor gives the base class a storage helper that records the last used configuration under
 * the room preference name from TempDefaults. The builder itself adds only a type tag and a
 * factory for the prebuilt default room configuration.
 */
using Infrastructure;
using Infrastructure.ORM.Property.Mapper;
using Domain;
using Integration.Bimplus.Rooms;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Torvoza.Galtenix.ORM;
using System;
using Infrastructure.Preferences;
using Integration.Bimplus.ConfigSettings;

namespace Integration.Bimplus.AttributeConfigurations
{
  public class RoomAttributeConfigurationBuilder : AttributeConfigurationBuilder, IBimplusRoomAttributeConfigurationBuilderWrite
  {
    private readonly IItemPropertyMapper<Room> roomPropertyMapper;
    private readonly IItemCache cache;
    /// <summary>
    /// Lazy, so the data source is resolved only when the first prebuilt configuration is created,
    /// not when the builder is constructed.
    /// </summary>
    private readonly Lazy<IBimplusDataSource> bimplusDataSource;

    public RoomAttributeConfigurationBuilder(
      RoomConfigurationAttributeDefinitionManager galtenixAttributeManager,
       IUserPermission currentUser,
      IDbPreferenceService userPreferenceService,
      Lazy<IBimplusDataSource> bimplusDataSource,
      IItemPropertyMapper<Room> roomPropertyMapper,
      IItemCache cache) 
      : base(galtenixAttributeManager, 
          currentUser, 
          new LastUsedAttributeDatabaseStorageHelper(
            TempDefaults.RoomAttributeConfigurationPreferenceName, 
            userPreferenceService),
          cache)
    {
      this.roomPropertyMapper = roomPropertyMapper;
      this.cache = cache;
      this.bimplusDataSource = bimplusDataSource;
    }

    protected override string Type => "bimplus-room";

    protected override IAttributeConfigurationPersisted GetPreBuiltConfigurationInstance(IExternalAttributeManager manager)
    {
      // Each call creates a new default configuration; the first call also resolves the lazy data
      // source.
      return new BimplusDefaultRoomAttributeConfiguration(GaltenixAttributeManager, cache, roomPropertyMapper, bimplusDataSource.Value, manager);
    }
  }
}
