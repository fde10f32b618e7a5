/*
 * Gives the material resource type a required PredefinedType that parses a stored constant name or
 * accepts an enum value, otherwise reporting AGGREGATES.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcConstructionMaterialResourceType : IfcConstructionResourceType
    {
		#region Attributes

        public IfcConstructionMaterialResourceTypeEnum PredefinedType
        {
            get
            {
                var value = Attributes["PredefinedType"];

                if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcConstructionMaterialResourceTypeEnum), value))
                    return (IfcConstructionMaterialResourceTypeEnum) Enum.Parse(typeof(IfcConstructionMaterialResourceTypeEnum), (string)value);

                if(value is IfcConstructionMaterialResourceTypeEnum)
                    return (IfcConstructionMaterialResourceTypeEnum)value;
                    
                // A missing or unreadable value and a real AGGREGATES both return AGGREGATES, so
                // callers cannot tell them apart from this getter.
                return IfcConstructionMaterialResourceTypeEnum.AGGREGATES;
            }
            set { this.SetAttribute("PredefinedType", value); }
        }
		#endregion
    }
}
