namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Stair flight kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcStairFlightTypeEnum
    {
        CURVED, FREEFORM, SPIRAL, STRAIGHT, WINDER, USERDEFINED, NOTDEFINED
    }
}
