namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// IFC 4.3 select type: IfcBoolean, IfcModulusOfLinearSubgradeReactionMeasure. Each member implements this interface, so a
    /// select-typed attribute holds any of them.
    /// </summary>
    public interface IfcModulusOfTranslationalSubgradeReactionSelect
    {
    }
}
