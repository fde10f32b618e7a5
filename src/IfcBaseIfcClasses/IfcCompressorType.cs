using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcCompressorType defines a particular type that than may be assigned to several IfcCompressor occurrences.
    /// </para>
    /// Remarks
    /// <list type="bullet">
    /// <item>
    /// Formal propositions: <para>
    /// WR1 : If the PredefinedType is set as USERDEFINED, then ElementType must be provided.
    /// </para>
    /// </item>
    /// </list>
    /// <para>
    /// When an individual occurrence of IfcCompressor is defined, an IfcRelDefinesByType relationships are used to assign the IfcCompressor to its corresponding types defined by IfcCompressorType. The Objectified relationship (IfcRelDefinesByType) applies to all occurrences that are grouped under the IfcCompressorType.
    /// </para>
    /// <para>
    /// Although a type definition for compressors typically identifies a construction kit or family, it is not explicitly required to assign an IfcCompressor to a type. It would make the inclusion of attribute data into the IfcCompressor much simpler.
    /// </para>
    /// <para>
    /// The use of an express type definition is optional, but it is recommended to fill in all necessary IfcCompressor occurrences and use IfcCompressorType only in those situations, where data has to be divided into HVAC system production data and appearance/installation data.
    /// </para>
    /// IfcCompressor's type, the IfcCompressorType conveys information about the subtype of the component, IfcCompressorTypeEnum.
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a Compressor element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCompressorType : IfcFlowMovingDeviceType
    {
        /// <summary>
        /// Identifies the predefined types of a Compressor element from which the type required may be set.
        /// </summary>
        public IfcCompressorTypeEnum PredefinedType
        {
            get
            {
                object e = Attributes["PredefinedType"];
                // Accepts a stored name or an enum value.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCompressorTypeEnum), e))
                    return (IfcCompressorTypeEnum)Enum.Parse(typeof(IfcCompressorTypeEnum),(string)e);
                else if(e is IfcCompressorTypeEnum)
                    return (IfcCompressorTypeEnum)e;
                else return IfcCompressorTypeEnum.NOTDEFINED;
            }
            set { SetAttribute("PredefinedType", value); }
        }
    }

}
