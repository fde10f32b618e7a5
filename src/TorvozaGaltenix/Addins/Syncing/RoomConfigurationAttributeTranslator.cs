/*
 * Maps room configuration ids to room property ids, building a new table from the current project
 * cache on each call. Core fields are keyed by name, while zone group types, measurement fields
 * and equipment list types are keyed by id. Four fixed entries cover RdsStatus and the last
 * change. Dictionary.Add throws on a repeated key, so two core fields with the same name stop the
 * whole build.
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.Syncing;

namespace Torvoza.Galtenix.Addins.Syncing
{
    public class RoomConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
    {
        protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
        {
            var idLookups = new Dictionary<string, string>();
            var items = ProjectBase.CurrentInstance.Cache;

            // room_description
            foreach (var roomCoreField in items.Items<RoomCoreField>())
            {
                idLookups.Add(
                    $"room_description_{roomCoreField.Name}",
                    $"room_description_{roomCoreField.Id}");
            }
            
            // room_zone
            foreach (var roomGroupType in items.Items<RoomGroupType>())
            {
                // The zone key holds only the group type id, and the value wraps that id in the
                // zone_room_map name.
                idLookups.Add(
                    $"room_zone_{roomGroupType.Id}",
                    $"zone_room_map_{roomGroupType.Id}_zone_id_name");
            }
            
            // room_measurements
            foreach (var roomMeasurementField in items.Items<RoomMeasurementField>())
            {
                // The key has no underscore after measurement, unlike the value, so field id 7
                // gives measurement7 mapped to room_measurement_7.
                idLookups.Add(
                    $"measurement{roomMeasurementField.Id}",
                    $"room_measurement_{roomMeasurementField.Id}");
            }
            
            // room_equipment
            foreach (var equipmentListType in items.Items<EquipmentListType>())
            {
                idLookups.Add(
                    $"room_equipment_type_short_{equipmentListType.Id}",
                    $"equipment_status_short_{equipmentListType.Id}");
            }
            
            // room_rfp
            idLookups.Add("room_rfp_type", RoomPropertyMapperIds.RdsStatus);

            // The short form reuses the RdsStatus id with _short added.
            idLookups.Add("room_rfp_type_short", $"{RoomPropertyMapperIds.RdsStatus}_short");

            // The rfp names on the key side map to rds names on the value side.
            idLookups.Add("last_changed_rfp", "last_changed_rds");
            idLookups.Add("last_changed_rfp_date", "last_changed_rds_date");
            
            return idLookups;
        }
    }
}
