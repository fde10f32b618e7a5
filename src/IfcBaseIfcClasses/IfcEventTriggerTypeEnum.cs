namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Event trigger kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcEventTriggerTypeEnum
    {
        EVENTCOMPLEX, EVENTMESSAGE, EVENTRULE, EVENTTIME, USERDEFINED, NOTDEFINED
    }
}
