namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Pavement kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPavementTypeEnum
    {
        FLEXIBLE, RIGID, USERDEFINED, NOTDEFINED
    }
}
