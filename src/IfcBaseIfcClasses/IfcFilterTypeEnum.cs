namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Filter kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFilterTypeEnum
    {
        AIRPARTICLEFILTER, COMPRESSEDAIRFILTER, ODORFILTER, OILFILTER, STRAINER, WATERFILTER, USERDEFINED, NOTDEFINED
    }
}
