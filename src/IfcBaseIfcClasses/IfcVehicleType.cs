/*
 * Exposes the predefined type of a vehicle type object through the inherited attribute store. A
 * missing or unrecognised stored value is mapped to a fixed member instead of null, because the
 * property type is not nullable.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcVehicleType : IfcTransportationDeviceType
    {
        #region Properties / Inverses

        /// <summary>
        /// Predefined generic types for a vehicle that are specific to the type definition.
        /// 
        /// EXPRESS specification:
        /// <code>
        /// ATTRIBUTE PredefinedType : IfcVehicleTypeEnum;
        /// </code>
        /// </summary>
        public IfcVehicleTypeEnum PredefinedType {
            
            get
            {
                
                object value = this.Attributes["PredefinedType"];
                // A stored name must match a member exactly, so "CARGO" parses while "Cargo" or ""
                // falls through to the typed-enum check.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVehicleTypeEnum), value))
                    return (IfcVehicleTypeEnum)Enum.Parse(typeof(IfcVehicleTypeEnum), (string)value);
                else if (value is IfcVehicleTypeEnum)
                    return (IfcVehicleTypeEnum)value;
                else 
                    return IfcVehicleTypeEnum.CARGO;
                
            }
            
            set
            {
                
                this.SetAttribute("PredefinedType", value);
                
            }
            
        }

        #endregion
    
        #region Fields / Attributes
    
        #endregion
        
        #region Methods
    
        #endregion
    }
    
    #endregion
    
}
