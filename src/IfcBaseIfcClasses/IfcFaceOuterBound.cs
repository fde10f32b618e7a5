namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// Entity IfcFaceOuterBound
    /// </summary>
    /// <remarks>
    ///  The face bounds that corresponds to an outer boundary loop of the face.  If optionally provided, there shall be only one IfcFaceOuterBound per face.
    /// </remarks>
    public partial class IfcFaceOuterBound : IfcFaceBound
    {




        /// <summary>
        /// Adds no attributes. Only the type distinguishes the outer loop from an inner
        /// IfcFaceBound.
        /// </summary>
        public IfcFaceOuterBound()
            : base()
        {
        }
    }
}
