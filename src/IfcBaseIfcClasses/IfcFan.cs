namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFan
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: An IfcFan is a flow moving device, a hardware or equipment piece, that can be used for ventilation systems. A fan is used to transport air by spinning an impeller with blades radially about an axe. A common engineering problem is to select a fan to compromise among required airflow rate,pressure rise, and economics.
    /// </remarks>
    public partial class IfcFan : IfcFlowMovingDevice
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFan.PredefinedType : IfcFanTypeEnum. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Identifies the predefined types of a fan element from which the type required may be set.  Default value: NOTDEFINED.
        /// </summary>
        public IfcFanTypeEnum? PredefinedType
        {
            // Optional attribute. Missing or unrecognised names give null, unlike IfcFanType,
            // which falls back to a member.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // Exact, case-sensitive name check before parsing.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcFanTypeEnum), attr))
                {
                    return (IfcFanTypeEnum)Enum.Parse(typeof(IfcFanTypeEnum), (string)attr);
                }
                if (attr is IfcFanTypeEnum)
                {
                    return (IfcFanTypeEnum)attr;
                }

                // Null means "not given". No default member is chosen here.
                return null;
            }

            set
            {
                this.SetAttribute<IfcFanTypeEnum?>("PredefinedType", value);
            }
        }



        public IfcFan()
            : base()
        {
        }
    }
}
