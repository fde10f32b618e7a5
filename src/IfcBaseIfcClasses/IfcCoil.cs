using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// An IfcCoil is a particular type of the abstract entity IfcEnergyConversionDevice. Within the local system context it constitutes a main graphical element to describe air conditioning solutions for buildings. It collects the attributes for the other components that by own definition require more attribute information than the basic one, contained in IfcFlowTerminal. The realization coverage of the entity IfcCoil may be judged according to criteria that are considered at the moment as being the most generalized commercial ones used in this field. Thus, a list of subtypes is foreseen to cover any future needs regarding commercial denominations.
    /// </para>
    /// <para>
    /// An IfcCoil may be used to heat or cool air for building interior comfort and act as a constituent of any meaningful air handling equipment with part of the space heating or cooling. The usage of the coil can be oriented horizontally or vertically and it allows the fan or blower to draw the air either through the coil or to push it through.
    /// </para>
    /// <para>
    /// The position of the IfcCoil, which is contained within the IfcBuildingStorey structure is taken from its local placement. It defines the relative placement to its host structure. The local placement is provided by the ObjectPlacement attribute inherited from IfcProduct or in case of a project layout stated by an IfcRelSpaceBoundary. The detailed position of the coil itself is defined within its IfcLocalPlacement.
    /// </para>
    /// <para>
    /// Despite its variety possibilities, the figure shows one possible solution for the placement of an IfcCoil within an Air Handling Unit (see Figure 1). The position and the orientation of a coil depend on terminal placement and it may also be used to determine the discharge direction of the air stream.
    /// </para>
    /// <para> Figure 1: Coil
    /// </para>
    /// <para>
    /// In order to connect the IfcCoil with other objects, ports are used. The ports of the IfcFlowTerminal type describe the connecting link to other HVAC distribution equipment or to the building services through an IfcDistributionPort of the FlowDirection:SINK or. These ports are named, too, but their name is not fixed.
    /// </para>
    /// <para>
    /// For the interpretation of the ports of an IfcFlowTerminal a concept of inlet and outlet ports is introduced. In addition to the given FlowDirection of the IfcDistributionPort the following convention named PortConvention applies to IfcFlowTerminal.
    /// </para>
    /// <para>
    /// Ports: PortConvention: Convention of inlet and outlet ports with junction box
    /// </para>
    /// <para>
    /// These ports are mapped to the air stream concept for tracing. Along and by passing the IfcFlowTerminal free inlet and outlet ports are available. The FlowDirection is set to a general Sink or a Source in order to present only the port component, while the lined inlet port and the lined outlet port of the air stream are the ones that relate to the inlet and outlet air of the IfcFlowTerminalType. Usually these ports are located on the opposite sides of the Flow terminal otherwise most turbulence will occur. Hence the attribute FlowDirection is stated according to tracing the air path.
    /// </para>
    /// <para>
    /// Using the ports strict nomenclature in the IfcPipeFitting or IfcDuctFitting a direction and the flow direction are indicated in the names of the distribution connectors, the direction, entering these components for instance is northeast or north and the flow direction is outward or going out of the component.
    /// </para>
    /// <para>
    /// As to connection concept the ports are required to be taken separately while the overall presentation of the flow terminal may be grouped.
    /// </para>
    /// <para>
    /// In case of a Chilled Beam, Ceiling Cooling Panel, Underfloor or Wall Cooling System the product may be grouped according to the filigree of the physical product assembly. The connecting ports provide reference points for herein terminating pipe segments, bends, tees etc. IfcPipeFittingType. The piping and this fitting can control the allocation of the main penetrating ducting at the site.
    /// </para>
    /// Notes to the Example
    /// <para>
    /// A coil always cools or heats air for the building. The water flow to the coil is mostly controlled by a building management system.
    /// </para>
    /// <para>
    /// Description of the geometry needs to be defined or further requirements - to link to certain structures in the building. But the presentation may be kept low detail by stating exagerated representations, simplified shapes and few cylindrical edges curved down by some CSG union operations.
    /// </para>
    /// Attribute definitions
    /// <dl>
    /// <dt>PredefinedType</dt>
    /// <dd>
    /// <p>
    /// Identifies the predefined types of a coil element from which the type required may be set.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCoil : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Identifies the predefined types of a coil element from which the type required may be set.
        /// </summary>
        public IfcCoilTypeEnum? PredefinedType
        {
            get
            {
                // Takes a stored enum name or an enum value.
                object e = Attributes["PredefinedType"];
                // Empty text or an undefined name yields null, so the optional type reads as unset
                // and no parse exception is thrown.
                if (e is string && !string.IsNullOrEmpty((string)e) && Enum.IsDefined(typeof(IfcCoilTypeEnum), e))
                    return (IfcCoilTypeEnum)Enum.Parse(typeof(IfcCoilTypeEnum),(string)e);
                else if(e is IfcCoilTypeEnum)
                    return (IfcCoilTypeEnum)e;
                else return null;
            }
            // A null value is stored as null, which clears the optional attribute.
            set { SetAttribute("PredefinedType", value); }
        }

    }

}
