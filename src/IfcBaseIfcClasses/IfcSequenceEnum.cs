namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 values. Names must match stored text exactly.
    /// </summary>
    public enum IfcSequenceEnum
    {
        FINISH_FINISH, FINISH_START, START_FINISH, START_START, USERDEFINED, NOTDEFINED
    }
}
