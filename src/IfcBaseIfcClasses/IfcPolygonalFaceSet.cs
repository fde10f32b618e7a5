/*
 * Exposes a polygonal face set's Closed flag, its face list and its PnIndex list. Closed is read
 * and written as a nullable bool in the Attributes map. Faces and PnIndex are aggregate handles
 * that LoadValues fills from a data row. Each getter resolves its handle through ObjectStore after
 * EnsureLoaded.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPolygonalFaceSet.
	/// </summary>
	public class IfcPolygonalFaceSet : IfcTessellatedFaceSet
	{

		/// <summary>
		/// Primitive type IfcBoolean that represents IfcPolygonalFaceSet.Closed.
		/// </summary>
		public IfcBoolean Closed {
			// The attribute object is first unboxed to bool?, so a stored null is passed on as
			// null to the IfcBoolean conversion.
			get { return (IfcBoolean)(bool?)(Attributes["Closed"]); }
			set { SetAttribute("Closed", (bool?)value); }
		}
		

		private Aggregate<IfcIndexedPolygonalFace> aggFaces;

		/// <summary>
		/// IfcPolygonalFaceSet.Faces
		/// </summary>
		public Aggregate<IfcIndexedPolygonalFace> Faces {
			get {
				EnsureLoaded();
				if (aggFaces == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcIndexedPolygonalFace>>(aggFaces);
			}
			set {
				// ObjectStore is updated before the field, so the local handle changes only after
				// SetAggregateAttribute returns without throwing.
				ObjectStore.SetAggregateAttribute<IfcIndexedPolygonalFace>(this, "Faces", value);
				aggFaces = value;
			}
		}
		
		private Aggregate<IfcPositiveInteger> aggPnIndex;

		/// <summary>
		/// IfcPolygonalFaceSet.PnIndex
		/// </summary>
		public Aggregate<IfcPositiveInteger> PnIndex {
			get {
				EnsureLoaded();
				if (aggPnIndex == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggPnIndex);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "PnIndex", value);
				aggPnIndex = value;
			}
		}
		
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						var cols = row.Table.Columns; long? aggIdFaces=null; if (cols.Contains("Faces")) { aggIdFaces = row.Field<long?>("Faces"); } 
			if (aggIdFaces !=null) { aggFaces = ObjectStore.Get<Aggregate<IfcIndexedPolygonalFace>>((long)aggIdFaces, false, null); }
						// Faces and PnIndex load independently; either can stay null while the
						// other is set.
						var cols1 = row.Table.Columns; long? aggIdPnIndex=null; if (cols1.Contains("PnIndex")) { aggIdPnIndex = row.Field<long?>("PnIndex"); } 
			if (aggIdPnIndex !=null) { aggPnIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>((long)aggIdPnIndex, false, null); }

		}
	}
	// IFCPOLYGONALFACESET

}
