namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFastenerType
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: The IfcFastenerType defines the standard occurrence or rule case for fasteners. It  is a subtype of the object type class.
    /// </remarks>
    public partial class IfcFastenerType : IfcElementComponentType
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFastenerType.PredefinedType : IfcFastenerTypeEnum. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Identifies the predefined types of fastener element from which the type required may be set.
        /// </summary>
        public IfcFastenerTypeEnum PredefinedType
        {
            // Mandatory attribute. Missing, empty or unknown names read as GLUE.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // Only exact member names get through to Enum.Parse.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcFastenerTypeEnum), attr))
                {
                    return (IfcFastenerTypeEnum)Enum.Parse(typeof(IfcFastenerTypeEnum), (string)attr);
                }
                if (attr is IfcFastenerTypeEnum)
                {
                    return (IfcFastenerTypeEnum)attr;
                }

                // This is a fallback, so a GLUE result may mean no value was stored.
                return IfcFastenerTypeEnum.GLUE;
            }

            set
            {
                this.SetAttribute<IfcFastenerTypeEnum>("PredefinedType", value);
            }
        }



        public IfcFastenerType()
            : base()
        {
        }
    }
}
