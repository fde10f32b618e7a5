/*
 * Exposes optional window occurrence attributes held in the inherited attribute store: two length
 * measures, two nullable enums, and a free-text label for user-defined partitioning. The enum
 * getters return null when the value is unset or unrecognised, unlike the window type, which falls
 * back to fixed members.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    /// <summary>
    /// Defines IfcWindow.
    /// </summary>
    public class IfcWindow : IfcBuiltElement
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes

        public IfcPositiveLengthMeasure OverallHeight {
            
            get
            {

                // The stored object is unboxed to double? before the conversion to
                // IfcPositiveLengthMeasure, so it must be a boxed double or null. A boxed int or
                // float would raise InvalidCastException.
                return (IfcPositiveLengthMeasure)(Nullable<double>)this.Attributes["OverallHeight"];
                
            }
            
            set
            {

                // The value is converted to double? and handed to SetAttribute as given; this
                // setter makes no positivity check.
                this.SetAttribute<Nullable<double>>("OverallHeight", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public IfcPositiveLengthMeasure OverallWidth {
            
            get
            {

                // The unboxing rule of OverallHeight applies here to the "OverallWidth" entry.
                return (IfcPositiveLengthMeasure)(Nullable<double>)this.Attributes["OverallWidth"];
                
            }
            
            set
            {

                this.SetAttribute<Nullable<double>>("OverallWidth", (Nullable<double>)value);
                
            }
            
        } // OPTIONAL

        public Nullable<IfcWindowTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // Only an exact member name is parsed: "NOTDEFINED" gives that member, while
                // "notdefined" or "" gives null.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWindowTypeEnum), value))
                    return (IfcWindowTypeEnum)Enum.Parse(typeof(IfcWindowTypeEnum), (string)value);
                else if (value is IfcWindowTypeEnum) 
                    return (IfcWindowTypeEnum)value;
                else 
                    return null;
                
            }
            
            set
            {

                this.SetAttribute("PredefinedType", value);
                
            }
            
        } // OPTIONAL

        public Nullable<IfcWindowTypePartitioningEnum> PartitioningType {
            
            get
            {

                var value = this.Attributes["PartitioningType"];
                // The partitioning enum follows the same exact-name rule; an unmatched or missing
                // value reads as null.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcWindowTypePartitioningEnum), value))
                    return (IfcWindowTypePartitioningEnum)Enum.Parse(typeof(IfcWindowTypePartitioningEnum), (string)value);
                else if (value is IfcWindowTypePartitioningEnum) 
                    return (IfcWindowTypePartitioningEnum)value;
                else 
                    return null;
                
            }
            
            set
            {

                this.SetAttribute("PartitioningType", value);
                
            }
            
        } // OPTIONAL

        public IfcLabel UserDefinedPartitioningType {
            
            get
            {

                // A stored object that is not a string makes this cast throw InvalidCastException;
                // a stored null reaches the IfcLabel conversion as null.
                return (IfcLabel)(string)this.Attributes["UserDefinedPartitioningType"];
                
            }
            
            set
            {

                this.SetAttribute<string>("UserDefinedPartitioningType", (string)value);
                
            }
            
        } // OPTIONAL

        #endregion
        
        #region Methods
    
        #endregion
    }
    
    #endregion
    
}
