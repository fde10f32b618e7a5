namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 select type: IfcBinary, IfcBoolean, IfcDate, IfcDateTime, IfcDuration, IfcIdentifier, IfcInteger, IfcLabel, IfcLogical, IfcPositiveInteger, IfcReal, IfcText, IfcTime, IfcTimeStamp, IfcURIReference. Each member implements this interface, so a
    /// select-typed attribute holds any of them.
    /// </summary>
    public interface IfcSimpleValue
    {
    }
}
