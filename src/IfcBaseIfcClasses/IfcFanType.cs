namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFanType
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: The IfcFanType defines the standard case for fans. It  is a subtype of the object type entity.
    /// </remarks>
    public partial class IfcFanType : IfcFlowMovingDeviceType
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFanType.PredefinedType : IfcFanTypeEnum. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Identifies the predefined types of a fan element from which the type required may be set.  Default value: NOTDEFINED.
        /// </summary>
        public IfcFanTypeEnum PredefinedType
        {
            // Mandatory attribute. Missing, empty or unknown names read as CENTRIFUGALAIRFOIL.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // The case-sensitive IsDefined check guards the Parse call.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcFanTypeEnum), attr))
                {
                    return (IfcFanTypeEnum)Enum.Parse(typeof(IfcFanTypeEnum), (string)attr);
                }
                if (attr is IfcFanTypeEnum)
                {
                    return (IfcFanTypeEnum)attr;
                }

                // This is a fallback value, so a CENTRIFUGALAIRFOIL result may mean "unset".
                return IfcFanTypeEnum.CENTRIFUGALAIRFOIL;
            }

            set
            {
                this.SetAttribute<IfcFanTypeEnum>("PredefinedType", value);
            }
        }



        public IfcFanType()
            : base()
        {
        }
    }
}
