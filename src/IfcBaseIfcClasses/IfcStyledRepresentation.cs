namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    public partial class IfcStyledRepresentation: IfcStyleModel
    {
    }
}
