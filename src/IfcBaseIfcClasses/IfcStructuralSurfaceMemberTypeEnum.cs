namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Structural surface member kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcStructuralSurfaceMemberTypeEnum
    {
        BENDING_ELEMENT, MEMBRANE_ELEMENT, SHELL, USERDEFINED, NOTDEFINED
    }
}
