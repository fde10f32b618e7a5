namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFacilityPart
    /// </summary>
    /// <remarks>
    ///  Definition from IAI: Facility parts essentially are shadows of the normal spatial structure elements. They have been generated to prevent the spatial structure elements to make use of multiple inheritance from IfcFacility and the other element enities. It allows to have an identical, but yet distince set of spatial elements below the site.  Facility parts behave exactly the same way as the corresponding spatial structure elements. The are entities of the element side of the model.
    /// </remarks>
    public abstract partial class IfcFacilityPart : IfcSpatialStructureElement
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFacilityPart.UsageType : IfcFacilityUsageEnum. This instance attribute is mandatory (1..1).
        /// 
        /// IAI Description: Indication of the primary usage category of the facility part.
        /// </summary>
        public IfcFacilityUsageEnum UsageType
        {
            // Missing, empty or unknown names read as LATERAL, so LATERAL cannot be told apart
            // from "unset".
            get
            {
                object attr = Attributes["UsageType"];
                
                // The name match is case-sensitive, so Enum.Parse below cannot throw on this path.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcFacilityUsageEnum), attr))
                {
                    return (IfcFacilityUsageEnum)Enum.Parse(typeof(IfcFacilityUsageEnum), (string)attr);
                }
                if (attr is IfcFacilityUsageEnum)
                {
                    return (IfcFacilityUsageEnum)attr;
                }

                // This is a fallback value for a non-nullable mandatory attribute.
                return IfcFacilityUsageEnum.LATERAL;
            }

            set
            {
                this.SetAttribute<IfcFacilityUsageEnum>("UsageType", value);
            }
        }

        protected IfcFacilityPart()
            : base()
        {
        }
    }
}
