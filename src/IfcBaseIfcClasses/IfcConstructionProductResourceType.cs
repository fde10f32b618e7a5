/*
 * Gives the product resource type a required PredefinedType that falls back to ASSEMBLY when the
 * stored value is neither a defined name nor an enum value.
 */
using System;
namespace Ifc.Base.IfcClasses {
    public class IfcConstructionProductResourceType : IfcConstructionResourceType
    {
		#region Attributes

        public IfcConstructionProductResourceTypeEnum PredefinedType
        {
            get
            {
                var value = Attributes["PredefinedType"];

                if(value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcConstructionProductResourceTypeEnum), value))
                    return (IfcConstructionProductResourceTypeEnum) Enum.Parse(typeof(IfcConstructionProductResourceTypeEnum), (string)value);

                if(value is IfcConstructionProductResourceTypeEnum)
                    return (IfcConstructionProductResourceTypeEnum)value;
                    
                return IfcConstructionProductResourceTypeEnum.ASSEMBLY;
            }
            // The setter passes the enum itself, which the getter's second branch accepts without
            // parsing.
            set { this.SetAttribute("PredefinedType", value); }
        }
		#endregion
    }
}
