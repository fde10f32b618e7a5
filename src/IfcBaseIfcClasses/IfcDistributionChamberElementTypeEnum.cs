namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Distribution chamber element kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcDistributionChamberElementTypeEnum
    {
        FORMEDDUCT, INSPECTIONCHAMBER, INSPECTIONPIT, MANHOLE, METERCHAMBER, SUMP, TRENCH, VALVECHAMBER, USERDEFINED, NOTDEFINED
    }
}
