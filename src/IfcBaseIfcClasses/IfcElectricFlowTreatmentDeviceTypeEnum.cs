namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Electric flow treatment device kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcElectricFlowTreatmentDeviceTypeEnum
    {
        ELECTRONICFILTER, USERDEFINED, NOTDEFINED
    }
}
