namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Damper kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDamperTypeEnum
    {
        BACKDRAFTDAMPER, BALANCINGDAMPER, BLASTDAMPER, CONTROLDAMPER, FIREDAMPER, FIRESMOKEDAMPER, FUMEHOODEXHAUST, GRAVITYDAMPER, GRAVITYRELIEFDAMPER, RELIEFDAMPER, SMOKEDAMPER, USERDEFINED, NOTDEFINED
    }
}
