namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Surface feature kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSurfaceFeatureTypeEnum
    {
        DEFECT, HATCHMARKING, LINEMARKING, MARK, NONSKIDSURFACING, PAVEMENTSURFACEMARKING, RUMBLESTRIP, SYMBOLMARKING, TAG, TRANSVERSERUMBLESTRIP, TREATMENT, USERDEFINED, NOTDEFINED
    }
}
