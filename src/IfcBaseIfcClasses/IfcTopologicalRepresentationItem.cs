using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// 	This is the abstract supertype for representations that are of a          topological nature without any specific geometric context.
    ///http://www.buildingsmart-tech.org/ifc/IFC4/final/html/link/ifctopologicalrepresentationitem.htm
    /// </summary>
     
	public abstract class IfcTopologicalRepresentationItem : IfcRepresentationItem
    {		
    }
}
