/*
 * Exposes the optional predefined type of a vehicle occurrence, kept in the inherited attribute
 * store under the key "PredefinedType". The getter accepts the value either as a member name or as
 * an already typed enum.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcVehicle : IfcTransportationDevice
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcVehicleTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // Enum.IsDefined on a string matches member names case-sensitively, so "CARGO"
                // parses to CARGO, while "cargo", an empty string, null or any other stored type
                // falls through to null.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVehicleTypeEnum), value))
                    return (IfcVehicleTypeEnum)Enum.Parse(typeof(IfcVehicleTypeEnum), (string)value);
                else if (value is IfcVehicleTypeEnum) 
                    return (IfcVehicleTypeEnum)value;
                else 
                    return null;
                
            }
            
            set
            {

                this.SetAttribute("PredefinedType", value);
                
            }
            
        } // OPTIONAL

        #endregion
        
        #region Methods
    
        #endregion
    }
    
    #endregion
    
}
