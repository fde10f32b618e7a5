namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Plate kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPlateTypeEnum
    {
        BASE_PLATE, COVER_PLATE, CURTAIN_PANEL, FLANGE_PLATE, GUSSET_PLATE, SHEET, SPLICE_PLATE, STIFFENER_PLATE, WEB_PLATE, USERDEFINED, NOTDEFINED
    }
}
