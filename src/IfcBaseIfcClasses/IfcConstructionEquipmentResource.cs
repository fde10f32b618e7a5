/*
 * Exposes an optional PredefinedType that returns null instead of a default when the stored value
 * is neither a defined constant name nor an enum value.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcConstructionEquipmentResource : IfcConstructionResource
    {
		#region Attributes

        public IfcConstructionEquipmentResourceTypeEnum? PredefinedType
        {
            get
            {
                var value = Attributes["PredefinedType"];

                // A string such as "demolishing" fails the case-sensitive name check and, not
                // being an enum value, yields null.
                if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcConstructionEquipmentResourceTypeEnum), value))
                    return (IfcConstructionEquipmentResourceTypeEnum?) Enum.Parse(typeof(IfcConstructionEquipmentResourceTypeEnum), (string)value);

                if(value is IfcConstructionEquipmentResourceTypeEnum)
                    return (IfcConstructionEquipmentResourceTypeEnum?)value;
                    
                return null;
            }
            set { this.SetAttribute("PredefinedType", value); }
        }
		#endregion
    }
}
