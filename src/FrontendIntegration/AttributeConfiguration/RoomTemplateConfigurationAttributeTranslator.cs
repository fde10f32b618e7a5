/*
 * Builds the id translation table for room template attributes from four kinds of cached items.
 * Each kind gets its own key and value prefixes. Dictionary.Add throws on a repeated key, so two
 * items producing the same key stop the whole build.
 */
using Infrastructure;
using Domain;
using System.Collections.Generic;
using Integration.Concepts.Syncing;


namespace Frontend.Integration.AttributeConfiguration
{
    public class RoomTemplateConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
    {
        private readonly IItemCache itemCache;



        public RoomTemplateConfigurationAttributeTranslator(IItemCache itemCache)
        {
            this.itemCache = itemCache;
        }



        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            var result = new Dictionary<string, string>();

            foreach (var roomTemplateField in itemCache.Items<RoomTemplateCoreField>())
            {
                // Core template fields are keyed by Name and mapped to the same prefix with the
                // Id.
                result.Add($"standard_room_description_{roomTemplateField.Name}", $"standard_room_description_{roomTemplateField.Id}");
            }

            foreach (var roomTemplateField in itemCache.Items<RoomCoreField>())
            {
                result.Add($"room_description_{roomTemplateField.Name}", $"room_description_{roomTemplateField.Id}");
            }
     
            foreach (var roomZoneType in itemCache.Items<RoomGroupType>())
            {
                // Both sides come from the group type Id. Id 4 maps room_zone_4 to
                // zone_std_room_map_4_zone_id_name.
                result.Add($"room_zone_{roomZoneType.Id}", $"zone_std_room_map_{roomZoneType.Id}_zone_id_name");
            }

            foreach (var roomMeasurement in itemCache.Items<RoomMeasurementField>())
            {
                // Id 7 maps measurement7, with no separator, to room_measurement_7.
                result.Add($"measurement{roomMeasurement.Id}", $"room_measurement_{roomMeasurement.Id}");
            }

            return result;
        }
    }
}
