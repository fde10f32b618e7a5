namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Reinforcing bar kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcReinforcingBarTypeEnum
    {
        ANCHORING, EDGE, LIGATURE, MAIN, PUNCHING, RING, SHEAR, SPACEBAR, STUD, USERDEFINED, NOTDEFINED
    }
}
