namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcFlowDirectionEnum
    {
        SINK, SOURCE, SOURCEANDSINK, NOTDEFINED
    }
}
