namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    using Ifc.Base.TypeHelpers;
    public partial class IfcStructuralSurfaceConnection: IfcStructuralConnection
    {
    }
}
