namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Space heater kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSpaceHeaterTypeEnum
    {
        CONVECTOR, RADIATOR, USERDEFINED, NOTDEFINED
    }
}
