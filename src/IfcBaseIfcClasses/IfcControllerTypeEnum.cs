namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Controller kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcControllerTypeEnum
    {
        FLOATING, MULTIPOSITION, PROGRAMMABLE, PROPORTIONAL, TWOPOSITION, USERDEFINED, NOTDEFINED
    }
}
