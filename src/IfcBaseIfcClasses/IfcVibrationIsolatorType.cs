/*
 * Exposes the predefined type of a vibration isolator type object through the inherited attribute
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

    public class IfcVibrationIsolatorType : IfcElementComponentType
    {
        #region Properties / Inverses

        /// <summary>
        /// Identifies the predefined types of a vibration isolator element from which the type required may be set.
        /// 
        /// EXPRESS specification:
        /// <code>
        /// ATTRIBUTE PredefinedType : IfcVibrationIsolatorTypeEnum;
        /// </code>
        /// </summary>
        public IfcVibrationIsolatorTypeEnum PredefinedType {
            
            get
            {
                
                object value = this.Attributes["PredefinedType"];
                // A string is parsed only when it names a member exactly; "BASE" parses, while
                // "base" or "" falls through to the typed-enum check.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVibrationIsolatorTypeEnum), value))
                    return (IfcVibrationIsolatorTypeEnum)Enum.Parse(typeof(IfcVibrationIsolatorTypeEnum), (string)value);
                else if (value is IfcVibrationIsolatorTypeEnum)
                    return (IfcVibrationIsolatorTypeEnum)value;
                else 
                    return IfcVibrationIsolatorTypeEnum.BASE;
                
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
