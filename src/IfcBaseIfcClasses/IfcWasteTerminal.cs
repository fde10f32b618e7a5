/*
 * Exposes the optional predefined type of a waste terminal occurrence, kept in the inherited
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

    public class IfcWasteTerminal : IfcFlowTerminal
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcWasteTerminalTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // "FLOORTRAP" parses to that member, but "floortrap", an empty string, null or any
                // other stored type yields null, because Enum.IsDefined matches names exactly.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWasteTerminalTypeEnum), value))
                    return (IfcWasteTerminalTypeEnum)Enum.Parse(typeof(IfcWasteTerminalTypeEnum), (string)value);
                else if (value is IfcWasteTerminalTypeEnum) 
                    return (IfcWasteTerminalTypeEnum)value;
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
