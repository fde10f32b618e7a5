namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFacilityPartCommon
    /// </summary>
    /// <remarks>
    ///  Facility parts essentially are shadows of the normal spatial structure elements. They have been  generated to prevent the spatial structure elements to make use of multiple inheritance from  IfcFacility and the other element enities. It allows to have an identical, but yet distince set  of spatial elements below the site.
    /// 
    ///  Facility parts behave exactly the same way as the corresponding spatial structure elements. The  are entities of the element side of the model.
    /// </remarks>
    public partial class IfcFacilityPartCommon : IfcFacilityPart
    {

        /// <summary>
        /// Instance attribute getter/setter IfcFacilityPartCommon.PredefinedType : IfcFacilityPartCommonTypeEnum. This instance attribute is optional (0..1).
        /// 
        /// IAI Description: Overriding attribute used to indicate the predefined type if the value USERDEFINED has been set to the ObjectType attribute from the IfcRoot.
        /// </summary>
        public IfcFacilityPartCommonTypeEnum? PredefinedType
        {
            // Optional attribute. Missing, empty or unknown names give null instead of a default
            // member.
            get
            {
                object attr = Attributes["PredefinedType"];
                
                // Requires an exact, case-sensitive member name before parsing.
                if (attr is string && !string.IsNullOrEmpty((string)attr) && Enum.IsDefined(typeof(IfcFacilityPartCommonTypeEnum), attr))
                {
                    return (IfcFacilityPartCommonTypeEnum)Enum.Parse(typeof(IfcFacilityPartCommonTypeEnum), (string)attr);
                }
                if (attr is IfcFacilityPartCommonTypeEnum)
                {
                    return (IfcFacilityPartCommonTypeEnum)attr;
                }

                // Null stands for "not given".
                return null;
            }

            // Assigning null stores null, which reads back as null.
            set
            {
                this.SetAttribute<IfcFacilityPartCommonTypeEnum?>("PredefinedType", value);
            }
        }



        /// <summary>
        /// Adds PredefinedType on top of UsageType from IfcFacilityPart.
        /// </summary>
        public IfcFacilityPartCommon()
            : base()
        {
        }
    }
}
