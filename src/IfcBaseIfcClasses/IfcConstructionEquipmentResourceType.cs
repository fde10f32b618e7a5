/*
 * Type-level counterpart whose PredefinedType is non-nullable and falls back to DEMOLISHING when
 * the stored value is neither a defined constant name nor an enum value.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcConstructionEquipmentResourceType : IfcConstructionResourceType
    {
		#region Attributes

        public IfcConstructionEquipmentResourceTypeEnum PredefinedType
        {
            get
            {
                var value = Attributes["PredefinedType"];

                // "DEMOLISHING" parses here, while a missing or misspelled value also reads as
                // DEMOLISHING, indistinguishable from an explicit one.
                if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcConstructionEquipmentResourceTypeEnum), value))
                    return (IfcConstructionEquipmentResourceTypeEnum) Enum.Parse(typeof(IfcConstructionEquipmentResourceTypeEnum), (string)value);

                if(value is IfcConstructionEquipmentResourceTypeEnum)
                    return (IfcConstructionEquipmentResourceTypeEnum)value;
                    
                return IfcConstructionEquipmentResourceTypeEnum.DEMOLISHING;
            }
            set { this.SetAttribute("PredefinedType", value); }
        }
		#endregion
    }
}
