namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Course kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCourseTypeEnum
    {
        ARMOUR, BALLASTBED, CORE, FILTER, PAVEMENT, PROTECTION, USERDEFINED, NOTDEFINED
    }
}
