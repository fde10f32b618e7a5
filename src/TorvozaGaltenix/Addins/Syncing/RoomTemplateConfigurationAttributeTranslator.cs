/*
 * Maps room template configuration ids to property ids from the current project cache. Template
 * core fields and room core fields are both keyed by name, each under its own prefix. Zone group
 * types map to the std_room zone id, and measurement keys follow the same pattern as in the room
 * translator. Any repeated key makes Add throw.
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.Addins.Syncing
{
    public class RoomTemplateConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
    {
        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            var idLookups = new Dictionary<string, string>();
            var items = ProjectBase.CurrentInstance.Cache;

            // standard_room_description
            foreach (var roomTemplateCoreField in items.Items<RoomTemplateCoreField>())
            {
                idLookups.Add(
                    "standard_room_description_" + roomTemplateCoreField.Name,
                    $"standard_room_description_{roomTemplateCoreField.Id}");
            }

            // Room core fields get the same keys and values here as in the room translator, next
            // to the template fields.
            foreach (var roomCoreField in items.Items<RoomCoreField>())
            {
                idLookups.Add(
                    "room_description_" + roomCoreField.Name,
                    $"room_description_{roomCoreField.Id}");
            }

            // standard_room_zone
            foreach (var roomGroupType in items.Items<RoomGroupType>())
            {
                // The key matches the room translator's key, but the value points at
                // zone_std_room_map instead of zone_room_map.
                idLookups.Add(
                    $"room_zone_{roomGroupType.Id}",
                    $"zone_std_room_map_{roomGroupType.Id}_zone_id_name");
            }
            
            // standard_room_measurements
            foreach (var roomMeasurementField in items.Items<RoomMeasurementField>())
            {
                idLookups.Add(
                    $"measurement{roomMeasurementField.Id}",
                    $"room_measurement_{roomMeasurementField.Id}");
            }

            return idLookups;
        }
    }
}
