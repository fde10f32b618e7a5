namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// System furniture element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSystemFurnitureElementTypeEnum
    {
        PANEL, SUBRACK, WORKSURFACE, USERDEFINED, NOTDEFINED
    }
}
