/*
 * Central table of the Bimplus attribute keys used for rooms. Fixed attributes are dot-joined
 * paths such as "attributes.general.name". Free attributes are identified by Guid and become
 * string ids under the "attributes.content" prefix through ToGuidExternalId. The remaining keys
 * are plain top-level property names.
 */
using System;

namespace Integration.Bimplus.Rooms
{
    internal static class BimPlusRoomAttributeIds 
    {
        /// <summary>
        /// Static field initializers run in declaration order, so Separator must stay above every
        /// field that calls BuildAttribute. If it were moved below them, those fields would be
        /// joined with the default char instead.
        /// </summary>
        public static readonly char Separator = '.';
        public static readonly string Name = BuildAttribute("attributes", "general", "name");
        public static readonly string Description = BuildAttribute("attributes", "general", "description");
        public static readonly string IfcId = BuildAttribute("attributes", "ifc", "ifcgloballyuniqueid");
        public static readonly string State = BuildAttribute("attributes", "elementstate", "state");
        public static readonly string DivisionId = BuildAttribute("attributes", "element", "divisionid");
        public static readonly string AllplanId = BuildAttribute("attributes", "allplan", "allplan_guid");
        /// <summary>
        /// Free attributes are referenced by Guid and must pass through ToGuidExternalId before
        /// they are used as keys.
        /// </summary>
        public static readonly Guid FunctionId = new Guid("910fae31-fdc6-42a1-8904-9ab5f8154db4");
        public static readonly Guid GrossVolumeId = new Guid("5887d922-e168-450f-aaf4-308d96aafb6f");
        public static readonly Guid FloorSurfaceId = new Guid("1343cb48-4311-467f-a503-6195d5cef790");
        public static readonly Guid NetPermimeterId = new Guid("04d037d4-267b-4a8a-b7cc-3646f6ced958");
        public static readonly Guid HeightId = new Guid("c8dea5b5-4363-41b3-a68a-df4f414a3d5f");
        public static readonly Guid NetFloorAreaId = new Guid("6b0c28c8-c8bb-43af-a833-100c78fc3258");

        public static readonly string FreeAttributeIdPrefix = BuildAttribute("attributes", "content");

        public static readonly string Id = "id";
        public static readonly string ElementType = "elementtyp";
        public static readonly string LayerId = "layerid";
        public static readonly string Type = "type";
        public static readonly string LayerIdShort = "layerId";
        public static readonly string ElementTypeId = "elementTypeId";
        public static readonly string TypeShort = "type";

        /// <summary>
        /// Rejects input that is not a Guid with an ArgumentException rather than producing a
        /// malformed id.
        /// </summary>
        public static string ToGuidExternalId(string guidString)
        {
            if (!Guid.TryParse(guidString, out var guid))
            {
                throw new ArgumentException("Badly formed Guid: " + guidString, nameof(guidString));
            }

            return ToGuidExternalId(guid);
        }

        /// <summary>
        /// Gives "attributes.content." followed by the Guid in its default lowercase, hyphenated
        /// form.
        /// </summary>
        public static string ToGuidExternalId(this Guid guid)
        {
            return $"{FreeAttributeIdPrefix}{Separator}{guid}";
        }

        /// <summary>
        /// For example, ("attributes", "ifc", "ifcgloballyuniqueid") becomes
        /// "attributes.ifc.ifcgloballyuniqueid".
        /// </summary>
        internal static string BuildAttribute(params string[] parts)
        {
            return string.Join(Separator.ToString(), parts);
        }
    }
}
