/*
 * Keeps a list of positive-integer coordinate indices, plus two read-only inverse links to face
 * sets and to texture index sets. Each link is a backing field holding an object-store handle.
 * LoadValues fills these fields from a DataRow's key columns. Each getter calls EnsureLoaded, then
 * resolves its handle through ObjectStore.Get, and returns null when no handle was ever set or
 * loaded.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcIndexedPolygonalFace : IfcTessellatedItem
	{
		 private Aggregate<IfcPositiveInteger> aggCoordIndex;
		 private Aggregate<IfcPolygonalFaceSet> invAggToFaceSet;
		 private Aggregate<IfcTextureCoordinateIndices> invAggHasTexCoords;
		#region Explicit attribute properties
		public Aggregate<IfcPositiveInteger> /*IfcPositiveInteger*/ CoordIndex
		{
		  get { EnsureLoaded();  if (aggCoordIndex == null) return null; else return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggCoordIndex); }
		  // The store is written before the field, so if SetAggregateAttribute throws, the field
		  // keeps its old handle.
		  set { ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "CoordIndex", value); aggCoordIndex = value; }
		}
		#endregion
		#region Derived/Inverse attribute properties
		public Aggregate<IfcPolygonalFaceSet> ToFaceSet
		{
		  // Inverse links have no setter, so LoadValues is their only source.
		  get { EnsureLoaded();  if (invAggToFaceSet == null) return null; else return ObjectStore.Get<Aggregate<IfcPolygonalFaceSet>>(invAggToFaceSet); }
		}
		public Aggregate<IfcTextureCoordinateIndices> /*SET[0:1] IfcMaxLibControls.IfcTextureCoordinateIndices : TexCoordsOf*/ HasTexCoords
		{
		  get { EnsureLoaded();  if (invAggHasTexCoords == null) return null; else return ObjectStore.Get<Aggregate<IfcTextureCoordinateIndices>>(invAggHasTexCoords); }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
				  // A missing column or a DB null value leaves the key null. The field then keeps
				  // whatever it already held instead of being cleared.
				  long? valueOfKey = null;
				  if (cols.Contains("CoordIndex"))
					valueOfKey = row.Field<long?>("CoordIndex");
				  if (valueOfKey != null)
					aggCoordIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>(valueOfKey.Value, false, null);
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("ToFaceSet"))
					valueOfKey = row.Field<long?>("ToFaceSet");
				  if (valueOfKey != null)
					invAggToFaceSet = ObjectStore.Get<Aggregate<IfcPolygonalFaceSet>>(valueOfKey.Value, false, null);
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("HasTexCoords"))
					valueOfKey = row.Field<long?>("HasTexCoords");
				  if (valueOfKey != null)
					invAggHasTexCoords = ObjectStore.Get<Aggregate<IfcTextureCoordinateIndices>>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
