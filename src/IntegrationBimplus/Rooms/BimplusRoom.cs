/*
 * Adapts a Bimplus object DTO to the IExternalRoom contract used by syncing, reading and writing
 * values by attribute string id through the BpExternalObjectBase key accessors. Name, Number and
 * BimplusId read fixed keys; Number holds the IFC globally unique id. Writes are only recorded
 * with SetByKey, and CommitChanges returns false without acting. The recorded changes are read
 * back through HasUpdates and GetChanges by BimplusRoomSyncExecuter, which sends them to the API.
 */
using Integration.Concepts;
using Integration.Concepts.ElementData;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Concepts.Model;
using Integration.Bimplus.ExternalAttributes;
using System;

namespace Integration.Bimplus.Rooms
{
	public class BimplusRoom : BpExternalObjectBase, IExternalRoom
	{
		public BimplusRoom(Http.Dtos.ObjectDto bimplusObject) : base(bimplusObject)
        {

        }

        public string Name => GetByKey<string>(BimPlusRoomAttributeIds.Name);
		public string Number => GetByKey<string>(BimPlusRoomAttributeIds.IfcId);
        public override Guid BimplusId => GetByKey<Guid>(BimPlusRoomAttributeIds.Id);

        /// <summary>
        /// The Guid's default string form is lowercase and hyphenated. BimplusRoomSyncExecuter
        /// parses it back with new Guid.
        /// </summary>
        public string Id => BimplusId.ToString();

        public bool IsKeyParamDefined => true;

        public bool IsEditable => true;

        public string Label => Data.Type;

        public bool CommitChanges(bool skipMissingAttributes, bool skipReadOnlyAttributes)
        {
            return false;
           
        }

        public bool ElementHasParam(IExternalAttributeDefinition externalAttributeDefinition)
        {
            return HasKey(externalAttributeDefinition.StringId);
        }

        /// <summary>
        /// A missing key yields ElementValue.Empty rather than throwing.
        /// </summary>
        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition)
        {
            return TryGetByKey(fromDefinition.StringId, out var value)
                ? new ElementValue(value)
                : ElementValue.Empty;
        }

        public ElementValue GetElementValue(IExternalAttributeDefinition fromDefinition, IGetElementValueRequestType getValueAsRequestType)
        {
            if (!TryGetByKey(fromDefinition.StringId, out var value))
            {
                return ElementValue.Empty;
            }

            // Coerces the raw value to the requested data and unit type. It rounds only when a
            // precision is given; otherwise it converts without rounding.
            var requestType = new Infrastructure.AttributeType(getValueAsRequestType.RequestDataType, getValueAsRequestType.RequestUnitType, getValueAsRequestType.Precision);
            value = getValueAsRequestType.Precision.HasValue
                ? requestType.CoerceTypeWithRounding(value)
                : requestType.CoerceType(value);

            return new ElementValue(value, getValueAsRequestType.RequestUnitType);
        }

        /// <summary>
        /// Writes only when the new value differs from the current raw value, so unchanged values
        /// are not recorded as updates. It returns true in every case.
        /// </summary>
        public bool SetElementValue(ElementValue value, IExternalAttributeDefinition toDefinition, bool skipMissingParam, bool skipReadOnlyParam, Action<string> onError = null)
        {
            var currentValue = GetElementValue(toDefinition);

            if (!value.Equals(currentValue))
            {
                SetByKey(toDefinition.StringId, value.Value);
            }

            return true;
        }
    }
}
