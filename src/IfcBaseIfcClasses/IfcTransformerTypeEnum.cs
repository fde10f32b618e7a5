namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Transformer kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTransformerTypeEnum
    {
        CHOPPER, COMBINED, CURRENT, FREQUENCY, INVERTER, RECTIFIER, VOLTAGE, USERDEFINED, NOTDEFINED
    }
}
