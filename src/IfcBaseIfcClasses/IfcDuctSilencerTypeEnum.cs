namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Duct silencer kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDuctSilencerTypeEnum
    {
        FLATOVAL, RECTANGULAR, ROUND, USERDEFINED, NOTDEFINED
    }
}
