namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// The IfcCivilElement is a generalized civil element, which is capable to realize any other civil element, for which a own entity is not provided.
    /// </para>
    /// <para>
    /// IfcCivilElement is assigned to its spatial structure element using an IfcRelContainedInSpatialStructure relationship.
    /// NOTE: The placement within the spatial structure refers to the relative placement in relation to its host structures coordinate system.
    /// IfcCivilElement is a physical element and thus an extension to IfcProduct.
    /// The relative or absolute placement of the IfcCivilElement is provided by the local object placement. It refers to the relation ObjectPlacement against IfcLocalPlacement.
    /// </para>
    /// </summary>
    public class IfcCivilElement : IfcElement
    {
    }

}
