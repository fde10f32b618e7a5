namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Space kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSpaceTypeEnum
    {
        BERTH, EXTERNAL, GFA, INTERNAL, PARKING, SPACE, USERDEFINED, NOTDEFINED
    }
}
