namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Pile kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPileTypeEnum
    {
        BORED, COHESION, DRIVEN, FRICTION, JETGROUTING, SUPPORT, USERDEFINED, NOTDEFINED
    }
}
