using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	A topology representation (IfcTopologyRepresentation)        is a shape model representation whose shape representation is of type &apos;Topology&apos;        (as given by the string provided in the ShapeRepresentation entity          RepresentationType attribute).          NOTE 1&amp;#160;&amp;#160;The Topology type of shape representation          is used to represent all shape models whose representation          is B-rep. A Brep representation can be either on the level          of vertices, edges, faces or closed shells or a combination          of them.          NOTE 2&amp;#160;&amp;#160;IfcTopologyRepresentation is a shape representation          that defines a topology with its underlying geometry. In cases          where only the geometry (without topology information) is to be          transferred, then other shape representations, such as      &apos;SurfaceModel&apos; or &apos;SolidModel&apos; are to be          used instead.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctopologyrepresentation.htm
    /// </summary>
     
	public class IfcTopologyRepresentation : IfcShapeModel
    {		
    }
}
