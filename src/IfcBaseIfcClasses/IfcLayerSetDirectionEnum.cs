namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcLayerSetDirectionEnum
    {
        AXIS1, AXIS2, AXIS3
    }
}
