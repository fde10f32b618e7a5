namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Occupant kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcOccupantTypeEnum
    {
        ASSIGNEE, ASSIGNOR, LESSEE, LESSOR, LETTINGAGENT, OWNER, TENANT, USERDEFINED, NOTDEFINED
    }
}
