namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Footing kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFootingTypeEnum
    {
        CAISSON_FOUNDATION, FOOTING_BEAM, PAD_FOOTING, PILE_CAP, STRIP_FOOTING, USERDEFINED, NOTDEFINED
    }
}
