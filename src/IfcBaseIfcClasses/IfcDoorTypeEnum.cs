namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Door kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDoorTypeEnum
    {
        BOOM_BARRIER, DOOR, GATE, TRAPDOOR, TURNSTILE, USERDEFINED, NOTDEFINED
    }
}
