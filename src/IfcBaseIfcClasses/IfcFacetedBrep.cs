namespace Ifc.Base.IfcClasses
{
    using System;
    using System.Linq;

    /// <summary>
    /// Entity IfcFacetedBrep
    /// </summary>
    /// <remarks>
    ///  Definition from ISO/IEC 10303-42:1994: A faceted boundary representation solid (faceted brep) is a manifold solid except that each  face is a bounded planar surface, each edge is a straight line and each loop is a polygon.
    /// 
    ///  NOTE Ref_x000A_ When a solid model is created by the IfcFacetedBrep, text comments should be inserted to accommodate problems for  ClosedShell representation.The reason is that interface specifications based on IFC shall have the capability to handlethe uncertainties of IFC implementations. Due to this, some data model entity cannot support every combination of its combinable data as a whole. For example, as shown in CSG representation, an instance of Boolean can have various shapes with combination of operands and operator which are shown in the below equation.
    /// 
    ///  Solid1 <operator> Solid2
    /// 
    ///  where, operator :Union, Intersection, Difference
    /// 
    ///  Cutaway viewing with EntityViewer and SolidView is used to investigate closedShell representation that causes critical problems from IfcFacetedBrep. If each geometric data item is checked whether it has legal closedShell representation or not, and its processing result is correct or wrong, data from implementations will be handled much more accurately. But it is not possible to obtain the processing results merely by viewing of the solid shape. For example, cutaway viewing possibly conceals reversed orientation of faces which make it look regular (even though they are irregular), and viewing of the internal part of the checked item itself. Therefore, more accurate decision is necessary to correct critical data formed of IfcFacetedBrep. This involves additional work which is time consuming.
    /// 
    ///  But, it is not completely useless work for geometric data testing. Problems that are detected by Solidview and EntityViewer  will not show up in this or future system, and also, it may give insight into possible geometric uncertainties of implementations.
    /// </remarks>
    public partial class IfcFacetedBrep : IfcManifoldSolidBrep
    {




        /// <summary>
        /// Adds no attributes. The outer shell comes from the manifold brep base class.
        /// </summary>
        public IfcFacetedBrep()
            : base()
        {
        }
    }
}
