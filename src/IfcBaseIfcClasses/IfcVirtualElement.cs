/*
 * Exposes the optional predefined type of a virtual element, kept in the inherited attribute store
 * under "PredefinedType". The getter accepts either a member name or an already typed enum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcVirtualElement : IfcElement
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcVirtualElementTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // Enum.IsDefined compares member names case-sensitively, so only an exact name is
                // parsed. A differently cased name, an empty string, null or another stored type
                // yields null.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVirtualElementTypeEnum), value))
                    return (IfcVirtualElementTypeEnum)Enum.Parse(typeof(IfcVirtualElementTypeEnum), (string)value);
                else if (value is IfcVirtualElementTypeEnum) 
                    return (IfcVirtualElementTypeEnum)value;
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
