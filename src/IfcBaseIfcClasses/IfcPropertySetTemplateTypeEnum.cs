namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Property set template kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcPropertySetTemplateTypeEnum
    {
        PSET_MATERIALDRIVEN, PSET_OCCURRENCEDRIVEN, PSET_PERFORMANCEDRIVEN, PSET_PROFILEDRIVEN, PSET_TYPEDRIVENONLY, PSET_TYPEDRIVENOVERRIDE, QTO_OCCURRENCEDRIVEN, QTO_TYPEDRIVENONLY, QTO_TYPEDRIVENOVERRIDE, NOTDEFINED
    }
}
