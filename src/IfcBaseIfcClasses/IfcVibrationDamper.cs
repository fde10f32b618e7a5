/*
 * Exposes the optional predefined type of a vibration damper occurrence, kept in the inherited
 * attribute store under "PredefinedType". The getter accepts either a member name or an already
 * typed enum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcVibrationDamper : IfcElementComponent
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcVibrationDamperTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // Name matching is exact and case-sensitive: "AXIAL_YIELD" parses to that member,
                // while "axial_yield", an empty string, null or an unrelated stored type yields
                // null.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVibrationDamperTypeEnum), value))
                    return (IfcVibrationDamperTypeEnum)Enum.Parse(typeof(IfcVibrationDamperTypeEnum), (string)value);
                else if (value is IfcVibrationDamperTypeEnum) 
                    return (IfcVibrationDamperTypeEnum)value;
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
