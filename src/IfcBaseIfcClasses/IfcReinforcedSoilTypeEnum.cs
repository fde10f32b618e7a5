namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Reinforced soil kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcReinforcedSoilTypeEnum
    {
        DYNAMICALLYCOMPACTED, GROUTED, REPLACED, ROLLERCOMPACTED, SURCHARGEPRELOADED, VERTICALLYDRAINED, USERDEFINED, NOTDEFINED
    }
}
