namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Event kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcEventTypeEnum
    {
        ENDEVENT, INTERMEDIATEEVENT, STARTEVENT, USERDEFINED, NOTDEFINED
    }
}
