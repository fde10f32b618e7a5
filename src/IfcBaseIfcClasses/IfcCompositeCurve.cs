using System;
using System.Linq;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    /// <summary>
    /// <para>
    /// An ordered collection of bounded curves that are connected end to end to form a bounded composite curve. The composite curve will be open when the start point of the first segment does not coincide with the end point of the last segment, otherwise it forms a closed loop.
    /// </para>
    /// <para> Figure xyz
    /// </para>
    /// <para>
    /// The following drawing illustrates some examples where a composite curve may be used.
    /// </para>
    /// <para> Figure xyz
    /// </para>
    /// <para>
    /// Similar to the base curve supertype, which is capable to provide 2D or 3D decriptions, the composite curve can be of 2D or 3D definition. The segments that build up the composite curve may either be defined in a 2D or a 3D space. The curve instance whether to be dealt as 2D or 3D curve is the determined by the placement definitions of each segment or polyline. If not specific 2D and 3D curve type is given, than just assumes is taken as defined within a 3D Cartesian coordinate system.
    /// </para>
    /// <para>
    /// No explicit rule is present with respect to the connected curve segments. Each curve segment is associated with a parameter direction. The parameter direction of individual segments may be reversed to ensure a connected head to tail arrangement matching the definition requirements.
    /// </para>
    /// <para>
    /// NOTE: This is generalization of IfcPolyline.
    /// </para>
    /// <para>
    /// The attribute SELFINTERSECT determines whether the composite curve representation may be self-intersecting or touching. If the attribute obtains the value .F., otherwise the value .T. is provided.Examples for allowable representations:
    /// </para>
    /// <para> Figure xyz
    /// </para>
    /// Dimensionality of the CompositeCurve:
    /// <ul type="disc">
    /// <li>2D - if the Segments are defined in a 2D space or World coordinate system,</li>
    /// <li>3D - if the Segments are defined in a 3D or World Coordinate System.</li>
    /// </ul>
    /// Attribute definitions
    /// <dl>
    /// <dt>SelfIntersect</dt>
    /// <dd>
    /// <p>
    /// An indicator if the composite curve may be self-intersecting or not.
    /// </p>
    /// </dd>
    /// <dt>Segments</dt>
    /// <dd>
    /// <p>
    /// The segments forming the composite curve.
    /// </p>
    /// </dd>
    /// </dl>
    /// </summary>
    public class IfcCompositeCurve : IfcBoundedCurve
    {
        /// <summary>
        /// A handle to the ordered segment list, resolved through the store.
        /// </summary>
        private Aggregate<IfcSegment> aggSegments;
        /// <summary>
        /// An indicator if the composite curve may be self-intersecting or not.
        /// </summary>
        public IfcLogical SelfIntersect
        {
            // Read as a nullable bool and then converted, so an unset value reaches the logical
            // type as null.
            get { return (IfcLogical)((bool?)Attributes["SelfIntersect"]); }
            set { SetAttribute("SelfIntersect", (bool?)value); }
        }

        /// <summary>
        /// The segments forming the composite curve.
        ///
        /// NOTE: Only one parameter range is provided for the whole collection of segments. Since the segments compose a new parameter curve, further values on the particular segment parameter ranges are not required.
        ///
        /// </summary>
        /// <value>Attribute Type: LIST [1:?] OF IfcSegment</value>
        public Aggregate<IfcSegment> Segments
        {
            get
            {
                // Loads first; null means there is no stored id, not an empty list.
                EnsureLoaded();
                if (aggSegments == null) return null;
                return ObjectStore.Get<Aggregate<IfcSegment>>(aggSegments);
            }
            set
            {
                // Nothing here checks the list is non-empty or that the segments join.
                ObjectStore.SetAggregateAttribute<IfcSegment>(this,"Segments",value);
                aggSegments = value;
            }
        }

        /// <summary>
        /// Restores the segment list handle from the row.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection cols=row.Table.Columns;
            long? Segments_val=null;
            // Tolerates tables without this column.
            if(cols.Contains("Segments")){
                Segments_val=row.Field<long?>("Segments");
            }
            if(Segments_val.HasValue){
                aggSegments=ObjectStore.Get<Aggregate<IfcSegment>>(Segments_val.Value);
            }
        }
    }

}
