namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Tank kinds. Names must match stored text exactly.
    /// </summary>
    public enum IfcTankTypeEnum
    {
        BASIN, BREAKPRESSURE, EXPANSION, FEEDANDEXPANSION, OILRETENTIONTRAY, PRESSUREVESSEL, STORAGE, VESSEL, BREATHINGBUFFER, BUFFER, COMPRESSEDAIRTANK, EXPANSIONTANK, GASCYLINDER, USERDEFINED, NOTDEFINED
    }
}
