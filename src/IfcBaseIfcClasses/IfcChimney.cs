using System;
using System.Collections.Generic;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Stack.
    /// IfcChimney
    /// An IfcChimney is a vertical structural-architectural construction element containing an opening (sometimes called flue) to conduct flue products or fumes (POs, CO2's, soot, ...),at some height above a building.
    /// An IfcChimney is assigned to one IfcBuildingStorey within the spatial structure using an IfcRelContainedInSpatialStructure relationship.
    /// NOTE  The placement within the spatial structure refers to the relative placement in relation to the buildings coordinate system (or in case of leveled buildings to the overall storey coordinate system).
    /// Relating Type
    /// The type of the chimney is indicated by an IfcRelDefinesByType relationship with IfcChimneyType.
    /// The occurrence of an IfcChimney includes many attributes, optionally redefining those of the type, and has the following additional attributes:
    /// PredefinedType specifying the type of Chimney, as given below.
    /// Dimensional information and profile is given through the IfcMaterialLayerSetUsage and IfcMaterialLayerSet together with the occurrence specific LayerSetDirection and DirectionSense attributes. The attributes material usage, location line, direction offsets, etc. control the wall geometry as provided.
    /// </summary>
    public class IfcChimney : IfcBuiltElement
    {
        /// <summary>
        /// Formal derivation: <para>
        /// Identifies the predefined types of a chimney element from which the type required may be set.
        /// </para>
        /// </summary>
        public IfcChimneyTypeEnum? PredefinedType
        {
            get
            {
                // The occurrence type is optional: any stored value that is not a defined name or
                // an enum value reads as null.
                object e = Attributes["PredefinedType"];
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcChimneyTypeEnum), e))
                    return (IfcChimneyTypeEnum)Enum.Parse(typeof(IfcChimneyTypeEnum),(string)e);
                else if(e is IfcChimneyTypeEnum)
                    return (IfcChimneyTypeEnum)e;
                else return null;
            }
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
