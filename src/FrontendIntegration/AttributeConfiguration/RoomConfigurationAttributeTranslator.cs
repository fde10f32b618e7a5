/*
 * Builds a lookup from room attribute ids to other id strings, for the
 * ConfigurationAttributeIdTranslator base class. Entries come from four kinds of cached items plus
 * four fixed pairs. For example, a RoomGroupType with Id 5 maps "room_zone_5" to
 * "zone_room_map_5_zone_id_name".
 */
using System.Collections.Generic;
using Domain;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	public class RoomConfigurationAttributeTranslator : ConfigurationAttributeIdTranslator
	{
		private readonly IItemCache itemCache;

		public RoomConfigurationAttributeTranslator(IItemCache itemCache)
		{
			this.itemCache = itemCache;
		}

		protected override IReadOnlyDictionary<string, string> GetTranslateIdsDictionary()
		{
			// Ordinal comparison makes keys case-sensitive. Dictionary.Add throws
			// ArgumentException if two entries produce the same key, for example two
			// RoomCoreFields with the same Name.
			var normalizedDictionary = new Dictionary<string, string>(System.StringComparer.Ordinal);
			foreach (var roomCoreField in itemCache.Items<RoomCoreField>())
			{
				// The key uses the field's Name but the value uses its Id: a field named "area"
				// with Id 3 maps "room_description_area" to "room_description_3".
				normalizedDictionary.Add($"room_description_{roomCoreField.Name}", string.Format("room_description_{0}", roomCoreField.Id));
			}
			foreach (var roomGroupType in itemCache.Items<RoomGroupType>())
			{
				normalizedDictionary.Add($"room_zone_{roomGroupType.Id}", string.Format("zone_room_map_{0}_zone_id_name", roomGroupType.Id));
			}
			foreach (var roomMeasurementField in itemCache.Items<RoomMeasurementField>())
			{
				// This key has no separator before the Id: Id 7 gives "measurement7", which maps
				// to "room_measurement_7".
				normalizedDictionary.Add($"measurement{roomMeasurementField.Id}", string.Format("room_measurement_{0}", roomMeasurementField.Id));
			}
			foreach (var equipmentListType in itemCache.Items<EquipmentListType>())
			{
				normalizedDictionary.Add($"room_equipment_type_short_{equipmentListType.Id}", string.Format("equipment_status_short_{0}", equipmentListType.Id));
			}
			// These four fixed entries are added after the cache-driven ones. They throw if any
			// generated key already used the same string.
			normalizedDictionary.Add("room_rfp_type", RoomPropertyMapperIds.RdsStatus);
			normalizedDictionary.Add("room_rfp_type_short", $"{RoomPropertyMapperIds.RdsStatus}_short");
			normalizedDictionary.Add("last_changed_rfp", "last_changed_rds");
			normalizedDictionary.Add("last_changed_rfp_date", "last_changed_rds_date");
			return normalizedDictionary;
		}
	}
}
