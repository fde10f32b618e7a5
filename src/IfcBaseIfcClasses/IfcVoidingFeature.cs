/*
 * Exposes the optional predefined type of a voiding feature, kept in the inherited attribute store
 * under "PredefinedType". The getter accepts either a member name or an already typed enum value.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Data.SqlTypes;
    using System.Reflection;

    using Ifc.Base;

    #region Explicit Implementation

    public class IfcVoidingFeature : IfcFeatureElementSubtraction
    {
        #region Properties / Inverses

        #endregion
    
        #region Fields / Attributes
    
        public Nullable<IfcVoidingFeatureTypeEnum> PredefinedType {
            
            get
            {

                var value = this.Attributes["PredefinedType"];
                // Enum.IsDefined compares member names case-sensitively, so only an exact name is
                // parsed. A differently cased name, an empty string, null or another stored type
                // yields null rather than a default.
                if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcVoidingFeatureTypeEnum), value))
                    return (IfcVoidingFeatureTypeEnum)Enum.Parse(typeof(IfcVoidingFeatureTypeEnum), (string)value);
                else if (value is IfcVoidingFeatureTypeEnum) 
                    return (IfcVoidingFeatureTypeEnum)value;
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
