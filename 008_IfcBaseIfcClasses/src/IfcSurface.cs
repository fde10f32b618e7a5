namespace Ifc.Base.IfcClasses
{
    using Ifc.Base;
    using Ifc.Base.TypeHelpers;
    public abstract partial class IfcSurface: IfcGeometricRepresentationItem, IfcGeometricSetSelect, IfcSurfaceOrFaceSurface
    {
    }
}
