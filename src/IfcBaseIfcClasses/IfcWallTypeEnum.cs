namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Wall kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcWallTypeEnum
    {
        ELEMENTEDWALL, MOVABLE, PARAPET, PARTITIONING, PLUMBINGWALL, POLYGONAL, RETAININGWALL, SHEAR, SOLIDWALL, STANDARD, WAVEWALL, USERDEFINED, NOTDEFINED
    }
}
