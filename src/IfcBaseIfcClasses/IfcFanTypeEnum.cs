namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Fan kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcFanTypeEnum
    {
        CENTRIFUGALAIRFOIL, CENTRIFUGALBACKWARDINCLINEDCURVED, CENTRIFUGALFORWARDCURVED, CENTRIFUGALRADIAL, PROPELLORAXIAL, TUBEAXIAL, VANEAXIAL, USERDEFINED, NOTDEFINED
    }
}
