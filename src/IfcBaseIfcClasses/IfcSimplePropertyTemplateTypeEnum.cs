namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Simple property template kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcSimplePropertyTemplateTypeEnum
    {
        P_BOUNDEDVALUE, P_ENUMERATEDVALUE, P_LISTVALUE, P_REFERENCEVALUE, P_SINGLEVALUE, P_TABLEVALUE, Q_AREA, Q_COUNT, Q_LENGTH, Q_NUMBER, Q_TIME, Q_VOLUME, Q_WEIGHT
    }
}
