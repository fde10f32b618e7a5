/*
 * Exposes the optional predefined type of a vibration isolator occurrence, kept in the inherited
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

    public class IfcVibrationIsolator : IfcElementComponent
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcVibrationIsolatorTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // Name matching is exact and case-sensitive: "BASE" parses to BASE, while "base",
                // an empty string, null or an unrelated stored type yields null.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVibrationIsolatorTypeEnum), value))
                    return (IfcVibrationIsolatorTypeEnum)Enum.Parse(typeof(IfcVibrationIsolatorTypeEnum), (string)value);
                else if (value is IfcVibrationIsolatorTypeEnum) 
                    return (IfcVibrationIsolatorTypeEnum)value;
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
