using System;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>A built element generally considered to be traversable and in effect becoming a traversable surface type, with a core and a finish.</para>
    /// </summary>
    public class IfcPavement : IfcBuiltElement
    {
        /// <summary>
        /// <para>The predefined types of a pavement.</para>
        /// </summary>
        public IfcPavementTypeEnum? PredefinedType
        {
            get
            {
                var val = this.Attributes["PredefinedType"];
                // Accepts a case-sensitive member name or a stored enum value. Anything else reads
                // as null.
                if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcPavementTypeEnum), val))
                    return (IfcPavementTypeEnum)Enum.Parse(typeof(IfcPavementTypeEnum), (string)val);
                if (val is IfcPavementTypeEnum)
                    return (IfcPavementTypeEnum)val;
                // Null means unset, empty or unrecognised. These cases cannot be distinguished.
                return null;
            }
            set
            {
                this.SetAttribute<IfcPavementTypeEnum?>("PredefinedType", value);
            }
        }
    }
}
