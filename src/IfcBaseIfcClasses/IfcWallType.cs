/*
 * Exposes the predefined type of a wall type object through the inherited attribute store. Because
 * the property is not nullable, a missing or unrecognised value reads back as a fixed member.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcWallType : IfcBuiltElementType
    {
        #region Properties / Inverses

        /// <summary>
        /// Identifies the predefined types of a wall element from which the type required may be set.
        /// </summary>
        public IfcWallTypeEnum PredefinedType {
            
            get
            {
                
                object value = this.Attributes["PredefinedType"];
                // A string is parsed only when it names a member exactly, so "ElementedWall" or ""
                // falls through to the typed-enum check.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWallTypeEnum), value))
                    return (IfcWallTypeEnum)Enum.Parse(typeof(IfcWallTypeEnum), (string)value);
                else if (value is IfcWallTypeEnum)
                    return (IfcWallTypeEnum)value;
                else 
                    return IfcWallTypeEnum.ELEMENTEDWALL;
                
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
