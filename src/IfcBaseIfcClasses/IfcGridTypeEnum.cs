namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Grid kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcGridTypeEnum
    {
        IRREGULAR, RADIAL, RECTANGULAR, TRIANGULAR, USERDEFINED, NOTDEFINED
    }
}
