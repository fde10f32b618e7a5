/*
 * Exposes the predefined type of a waste terminal type object through the inherited attribute
 * store. Because the property is not nullable, a missing or unrecognised value reads back as a
 * fixed member.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcWasteTerminalType : IfcFlowTerminalType
    {
        #region Properties / Inverses

        public IfcWasteTerminalTypeEnum PredefinedType {
            
            get
            {
                
                object value = this.Attributes["PredefinedType"];
                // Only an exact member name is parsed; "FloorTrap" or "" falls through.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWasteTerminalTypeEnum), value))
                    return (IfcWasteTerminalTypeEnum)Enum.Parse(typeof(IfcWasteTerminalTypeEnum), (string)value);
                else if (value is IfcWasteTerminalTypeEnum)
                    return (IfcWasteTerminalTypeEnum)value;
                else 
                    return IfcWasteTerminalTypeEnum.FLOORTRAP;
                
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
