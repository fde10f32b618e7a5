namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Member kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMemberTypeEnum
    {
        ARCH_SEGMENT, BRACE, CHORD, COLLAR, MEMBER, MULLION, PLATE, POST, PURLIN, RAFTER, STAY_CABLE, STIFFENING_RIB, STRINGER, STRUCTURALCABLE, STRUT, STUD, SUSPENDER, SUSPENSION_CABLE, TIEBAR, USERDEFINED, NOTDEFINED
    }
}
