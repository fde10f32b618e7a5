namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Evaporator kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcEvaporatorTypeEnum
    {
        DIRECTEXPANSION, DIRECTEXPANSIONBRAZEDPLATE, DIRECTEXPANSIONSHELLANDTUBE, DIRECTEXPANSIONTUBEINTUBE, FLOODEDSHELLANDTUBE, SHELLANDCOIL, USERDEFINED, NOTDEFINED
    }
}
