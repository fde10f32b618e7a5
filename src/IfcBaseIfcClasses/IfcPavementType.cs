using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>A built element generally considered to be traversable and in effect becoming a traversable surface type, with a core and a finish.</para>
    /// </summary>
    public class IfcPavementType : IfcBuiltElementType
    {
        /// <summary>
        /// <para>Identifies the predefined types of a pavement from which the type required can be set.</para>
        /// </summary>
        public IfcPavementTypeEnum PredefinedType
        {
            get
            {
                var val = this.Attributes["PredefinedType"];
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPavementTypeEnum), val))
                    return (IfcPavementTypeEnum)Enum.Parse(typeof(IfcPavementTypeEnum), (string)val);
                if (val is IfcPavementTypeEnum)
                    return (IfcPavementTypeEnum)val;
                // This property is non-nullable, so an unset or unrecognised value reads as
                // FLEXIBLE, the same as a stored FLEXIBLE.
                return IfcPavementTypeEnum.FLEXIBLE;
            }
            set
            {
                this.SetAttribute<IfcPavementTypeEnum>("PredefinedType", value);
            }
        }
    }
}
