using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// A segment of a composite curve, having a transition and a sense attribute. This is a non-physical (virtual) element to be referenced exclusively by the IfcCompositeCurve entity. Similar to IfcAnnotation, IfcIndexedPolyCurve, etc.
    /// </para>
    /// <para>
    /// A segment of a composite curve is referencing a base curve, that adheres a transition and sense attribute. These parameters define the geometrical behaviour of the curve (composition of several segments), when it is used as a boundary definition of bounded surface (IfcBoundedSurface).
    /// </para>
    /// <para>
    /// IfcCompositeCurveSegment are grouped into the IfcCompositeCurve via aggregated relationship.
    /// </para>
    /// <para> Figure xyz Segments of composite curves
    /// </para>
    /// The sense flag may be either positive or negative. A positive flag means that the parameter direction of the parent curve and the composite curve (or segment) are the same, a negative flag means that the parameter direction is reversed. Since the parameter direction of most basic curves (e.g. circle, ellipse, line) is not important, this attribute is only used to reverse the direction of a polycurve in a composite curve.
    /// <para> Figure xyz Sense of a Composite Curve Segment
    /// </para>
    /// <para>
    /// The transition flag may have values continuous, discontinuous, or a choice of rounded and chamferd which produce the associated primitive curves between each adjacent segment of the composite curve. Several curvatures may be at work and are being applied at the transitions, e.g. rounding or chamfering joints at the points connecting the individual segments. These joints do not contribute to the length of the composite curve.
    /// </para>
    /// <para> Transitions composite curve segments
    /// </para>
    /// Dimensionality of the CompositeCurveSegment:
    /// <ul type="disc">
    /// <li>2D - if the ParentCurve is defined in a 2D space,</li>
    /// <li>3D - if the ParentCurve is defined in a 3D space.</li>
    /// </ul>
    /// Attribute definitions
    /// <dl>
    /// <dt>Transition</dt>
    /// <dd>
    /// <p>
    /// >> IfcSegment.Transition
    /// </p>
    /// </dd>
    /// <dt>SameSense</dt>
    /// <dd>
    /// <p>
    /// An indicator if the senses of the domain extents of the segment and the parent curve are the same or opposing.
    /// </p>
    /// </dd>
    /// <dt>ParentCurve</dt>
    /// <dd>
    /// <p>
    /// The curve (parent) on which the segment is based.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCompositeCurveSegment : IfcSegment
    {
        /// <summary>
        /// Holds an Unknown placeholder carrying the curve's store id, not the curve itself.
        /// </summary>
        private Unknown refParentCurve;
        /// <summary>
        /// <p>An indicator if the senses of the domain extents of the segment and the parent curve are the same or opposing.
        ///
        /// NOTE: The orientation of a composite curve segment is determined by both the sense agreement attribute and by the orientation of the base curve parent curve attribute. The attribute determines whether the parameter range of the segment is identical to or has the opposite direction with respect to the parent basic curve.
        ///
        /// </p>
        /// </summary>
        /// <value>Attribute Type: IfcBoolean</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item><term><c>WR31</c>:</term><description>The attribute shall be <c>.F.</c> when the
        /// <c>ParentCurve</c> is not a bounded curve.
        /// </description></item>
        /// </list>
        /// </remarks>
        public IfcBoolean SameSense
        {
            // An unset flag reaches IfcBoolean as a null bool.
            get { return (IfcBoolean)((bool?)Attributes["SameSense"]); }
            set { SetAttribute("SameSense", (bool?)value); }
        }

        /// <summary>The curve (parent) on which the segment is based.
        /// </summary>
        /// <value>Attribute Type: IfcCurve</value>
        /// <remarks>
        /// <list type="bullet">
        /// <item><term><c>WR1</c>:</term><description>
        /// This curve shall not be of type collection.
        /// </description></item>
        /// </list>
        /// </remarks>
        public IfcCurve ParentCurve
        {
            get
            {
                // Loads first so the stored id is there before the null check.
                EnsureLoaded();
                if (refParentCurve == null) return null;
                // The store turns the placeholder id into the curve, typed as IfcCurve.
                return ObjectStore.Get<IfcCurve>(refParentCurve);
            }
            set
            {
                // The store returns the id it keeps for the curve. Only that id is cached, wrapped
                // in a new placeholder, not the object that was passed in.
                long id=ObjectStore.SetInstanceAttribute<IfcCurve>(this,"ParentCurve",value);
                refParentCurve=new Unknown(id);
            }
        }

        /// <summary>
        /// Restores the parent curve id from the row.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? ParentCurve_val=null;
            if(cols.Contains("ParentCurve")){
                ParentCurve_val=row.Field<long?>("ParentCurve");
            }
            if(ParentCurve_val.HasValue){
                // Only the id is kept here; the curve is looked up in the store when the getter
                // runs.
                refParentCurve=new Unknown(ParentCurve_val.Value);
            }
        }
    }

}
