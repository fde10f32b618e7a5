using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// An IfcCompressor is a particular type of the abstract entity IfcFlowMovingDevice. Within the local system context it constitutes a main graphical element to describe air conditioning solutions for buildings. It collects the attributes of the other components that inherit more attribute information than the basic one, provided by IfcDistributionFlowElement. The realization coverage of the entity IfcCompressor may be judged according to criteria that are considered at the moment as being the most generalized commercial ones used in this field. Thus, a list of subtypes is foreseen to cover any future needs regarding commercial denominations.
    /// </para>
    /// <para>
    /// The position of the IfcCompressor, which is contained within the IfcBuildingStorey structure is taken from its local placement. The position of the compressor itself is defined by its IfcLocalPlacement. The local placement is provided by the ObjectPlacement attribute (inherited from IfcProduct).
    /// </para>
    /// Compressor Type
    /// <ul type="disc">
    /// <li>Available Compressor types: Predefined Types: DEHUMIDIFIER, DRYER, SINGLESTAGE, BOOSTER</li>
    /// <li>UserDefined Compressor Type: USERDEFINED, NOTDEFINED</li>
    /// </ul>
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a Compressor element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCompressor : IfcFlowMovingDevice
    {
        /// <summary>
        /// Identifies the predefined types of a Compressor element from which the type required may be set.
        /// </summary>
        public IfcCompressorTypeEnum? PredefinedType
        {
            get
            {
                // Accepts a stored name or an enum value.
                object e = Attributes["PredefinedType"];
                // Unknown or empty text reads as null; no exception is thrown.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCompressorTypeEnum), e))
                    return (IfcCompressorTypeEnum)Enum.Parse(typeof(IfcCompressorTypeEnum),(string)e);
                else if(e is IfcCompressorTypeEnum)
                    return (IfcCompressorTypeEnum)e;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
