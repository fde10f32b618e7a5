/*
 * Exposes the predefined type of a vibration damper type object through the inherited attribute
 * store. Because the property is not nullable, a missing or unrecognised value reads back as a
 * fixed member.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcVibrationDamperType : IfcElementComponentType
    {
        #region Properties / Inverses

        /// <summary>
        /// Identifies the predefined types of a damper element from which the type required may be set..
        /// 
        /// EXPRESS specification:
        /// <code>
        /// ATTRIBUTE PredefinedType : IfcVibrationDamperTypeEnum;
        /// </code>
        /// </summary>
        public IfcVibrationDamperTypeEnum PredefinedType {
            
            get
            {
                
                object value = this.Attributes["PredefinedType"];
                // A string is parsed only when it names a member exactly; "AXIAL_YIELD" parses,
                // while "Axial_Yield" or "" falls through to the typed-enum check.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVibrationDamperTypeEnum), value))
                    return (IfcVibrationDamperTypeEnum)Enum.Parse(typeof(IfcVibrationDamperTypeEnum), (string)value);
                else if (value is IfcVibrationDamperTypeEnum)
                    return (IfcVibrationDamperTypeEnum)value;
                else 
                    return IfcVibrationDamperTypeEnum.AXIAL_YIELD;
                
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
