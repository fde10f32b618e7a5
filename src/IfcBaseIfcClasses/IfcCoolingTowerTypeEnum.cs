namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Cooling tower kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcCoolingTowerTypeEnum
    {
        MECHANICALFORCEDDRAFT, MECHANICALINDUCEDDRAFT, NATURALDRAFT, USERDEFINED, NOTDEFINED
    }
}
