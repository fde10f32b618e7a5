namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Structural curve member kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcStructuralCurveMemberTypeEnum
    {
        CABLE, COMPRESSION_MEMBER, PIN_JOINED_MEMBER, RIGID_JOINED_MEMBER, TENSION_MEMBER, USERDEFINED, NOTDEFINED
    }
}
