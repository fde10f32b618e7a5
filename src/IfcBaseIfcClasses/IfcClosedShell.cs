using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A IfcConnectedFaceSet where the geometric object is defined such, that it always separates the space into an inner and outer region.
    /// </para>
    /// <para>
    /// A shell is required to be closed, if it is used to define a solid. This particular entity IfcClosedShell implies that the faces form a unique connected and closed 2D manifold (oriented) surface in the 3D space. A 2D manifold is a topological type of a space that is locally homeomorphic to a real 2D space. The orientation of the face specifies its front and backside. If the front side (sometimes called face side) is oriented towards the enclosed volume it is said that the face is oriented inward. If the front side is pointing away from the enclosed volume the face is oriented outward.
    /// </para>
    /// <para>FigureXXX: Closed shell
    /// </para>
    /// A IfcClosedShell provides the outer boundary of a IfcManifoldSolidBrep. It separates the 3D Space into an inside and outside portion. A IfcManifoldSolidBrep is either infinite (extends outward to infinity) or finite. If it is infinite, the infinite portion lies "inside" the shell, otherwise the infinite portion lies "outside" the non-manifold shell. If the shell is non-manifold (indicated by the 2D manifold surface), then the IfcManifoldSolidBrep is considered to be infinite.
    /// <para>
    /// NOTE 1   An IfcManifoldSolidBrep or IfcClosedShell may actually have faces that match the 2D manifold surface requirement at any instant, but provides a context where the 3D manifold geometry can be used (geometry constructed from convex bounded planes for example).
    /// </para>
    /// NOTE 2   Infinite convex solids are most often used in Boolean operations to trim (or intersect with) a given solid model. This is similar to using a knife or a cookie cutter to trim out the unwanted material, only in this case it is used to specify what is required to be removed.
    /// </summary>
    public class IfcClosedShell : IfcConnectedFaceSet, IfcShell, ISelectClass, IInstance, IfcSolidOrShell
    {
    }

}
