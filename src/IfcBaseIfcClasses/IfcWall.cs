/*
 * Exposes the optional predefined type of a wall occurrence, kept in the inherited attribute store
 * under "PredefinedType". The getter accepts either a member name or an already typed enum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcWall.
    /// </summary>
    public class IfcWall : IfcBuiltElement
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcWallTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // "ELEMENTEDWALL" parses to that member, but "elementedwall", an empty string,
                // null or any other stored type yields null, because name matching is exact.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWallTypeEnum), value))
                    return (IfcWallTypeEnum)Enum.Parse(typeof(IfcWallTypeEnum), (string)value);
                else if (value is IfcWallTypeEnum) 
                    return (IfcWallTypeEnum)value;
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
