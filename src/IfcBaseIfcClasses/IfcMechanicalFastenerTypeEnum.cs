namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Mechanical fastener kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcMechanicalFastenerTypeEnum
    {
        ANCHORBOLT, BOLT, CHAIN, COUPLER, DOWEL, NAIL, NAILPLATE, RAILFASTENING, RAILJOINT, RIVET, ROPE, SCREW, SHEARCONNECTOR, STAPLE, STUDSHEARCONNECTOR, USERDEFINED, NOTDEFINED
    }
}
