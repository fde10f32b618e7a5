/*
 * Exposes window type attributes from the inherited attribute store: two required enums that fall
 * back to fixed members, a required boolean and an optional label. The enum getters accept either
 * a member name or an already typed enum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcWindowType : IfcBuiltElementType
    {
        #region Properties / Inverses

        /// <summary>
        /// Identifies the predefined types of the window element from which the type required may be set.
        /// </summary>
        public IfcWindowTypeEnum PredefinedType {
            
            get
            {
                
                object value = this.Attributes["PredefinedType"];
                // Only an exact member name is parsed, so "notdefined" or "" falls through. Null
                // and unmatched values return NOTDEFINED, the same as an explicit NOTDEFINED.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWindowTypeEnum), value))
                    return (IfcWindowTypeEnum)Enum.Parse(typeof(IfcWindowTypeEnum), (string)value);
                else if (value is IfcWindowTypeEnum)
                    return (IfcWindowTypeEnum)value;
                else 
                    return IfcWindowTypeEnum.NOTDEFINED;
                
            }
            
            set
            {
                
                this.SetAttribute("PredefinedType", value);
                
            }
            
        }

        /// <summary>
        /// Identifies the different types of window construction or functional partitioning.
        /// </summary>
        public IfcWindowTypePartitioningEnum PartitioningType {
            
            get
            {
                
                object value = this.Attributes["PartitioningType"];
                // Same exact-name rule; any unmatched or missing value reads back as
                // DOUBLE_PANEL_HORIZONTAL.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWindowTypePartitioningEnum), value))
                    return (IfcWindowTypePartitioningEnum)Enum.Parse(typeof(IfcWindowTypePartitioningEnum), (string)value);
                else if (value is IfcWindowTypePartitioningEnum)
                    return (IfcWindowTypePartitioningEnum)value;
                else 
                    return IfcWindowTypePartitioningEnum.DOUBLE_PANEL_HORIZONTAL;
                
            }
            
            set
            {
                
                this.SetAttribute("PartitioningType", value);
                
            }
            
        }

        public IfcBoolean ParameterTakesPrecedence {
            
            get
            {

                // Unboxing to bool? needs a boxed bool or null; a stored string such as "true"
                // raises InvalidCastException.
                return (IfcBoolean)(Nullable<bool>)this.Attributes["ParameterTakesPrecedence"];
                
            }
            
            set
            {

                // The value is converted to bool? before it is stored.
                this.SetAttribute<Nullable<bool>>("ParameterTakesPrecedence", (Nullable<bool>)value);
                
            }
            
        }

        public IfcLabel UserDefinedPartitioningType {
            
            get
            {

                // A stored object that is not a string makes the cast throw InvalidCastException;
                // null reaches the IfcLabel conversion as null.
                return (IfcLabel)(string)this.Attributes["UserDefinedPartitioningType"];
                
            }
            
            set
            {

                this.SetAttribute<string>("UserDefinedPartitioningType", (string)value);
                
            }
            
        } // OPTIONAL

        #endregion
    
        #region Fields / Attributes
    
        #endregion
        
        #region Methods
    
        #endregion
    }
    
    #endregion
    
}
