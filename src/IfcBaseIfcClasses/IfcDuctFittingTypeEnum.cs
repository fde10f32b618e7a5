namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Duct fitting kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDuctFittingTypeEnum
    {
        BEND, CONNECTOR, ENTRY, EXIT, JUNCTION, OBSTRUCTION, TRANSITION, USERDEFINED, NOTDEFINED
    }
}
