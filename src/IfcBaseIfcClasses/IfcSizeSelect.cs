namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 select type: IfcDescriptiveMeasure, IfcLengthMeasure, IfcNormalisedRatioMeasure, IfcPositiveLengthMeasure, IfcPositiveRatioMeasure, IfcRatioMeasure. Each member implements this interface, so a
    /// select-typed attribute holds any of them.
    /// </summary>
    public interface IfcSizeSelect
    {
    }
}
