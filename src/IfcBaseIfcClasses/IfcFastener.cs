namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFastener
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: Element component that is used for element assembly and joining elements or element components together. This type resembles both a fastener and an element in its own right.
    /// </remarks>
    public partial class IfcFastener : IfcElementComponent
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFastener.PredefinedType : IfcFastenerTypeEnum. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Identifies the predefined types of fastener element from which the type required may be set.
        /// </summary>
        public IfcFastenerTypeEnum? PredefinedType
        {
            // Optional attribute. Missing or unrecognised names give null rather than a member.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // Exact, case-sensitive name check before parsing.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcFastenerTypeEnum), attr))
                {
                    return (IfcFastenerTypeEnum)Enum.Parse(typeof(IfcFastenerTypeEnum), (string)attr);
                }
                if (attr is IfcFastenerTypeEnum)
                {
                    return (IfcFastenerTypeEnum)attr;
                }

                // Null means "not given".
                return null;
            }

            set
            {
                this.SetAttribute<IfcFastenerTypeEnum?>("PredefinedType", value);
            }
        }



        public IfcFastener()
            : base()
        {
        }
    }
}
