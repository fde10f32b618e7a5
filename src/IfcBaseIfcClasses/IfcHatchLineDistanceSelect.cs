namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 select type: IfcPositiveLengthMeasure, IfcVector. Each member implements this interface, so a
    /// select-typed attribute holds any of them.
    /// </summary>
    public interface IfcHatchLineDistanceSelect
    {
    }
}
