namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Pipe fitting kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPipeFittingTypeEnum
    {
        BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION, USERDEFINED, NOTDEFINED
    }
}
