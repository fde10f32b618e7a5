/*
 * Adds a second positive-integer list, InnerCoordIndices, which is stored and loaded the same way
 * as the inherited CoordIndex. Its LoadValues runs the base loader first, so inherited fields are
 * filled before this class reads its own column.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcIndexedPolygonalFaceWithVoids : IfcIndexedPolygonalFace
	{
		 private Aggregate<IfcPositiveInteger> aggInnerCoordIndices;
		#region Explicit attribute properties
		public Aggregate<IfcPositiveInteger> /*LIST[1:?] IfcMaxLibControls.IfcPositiveInteger*/ InnerCoordIndices
		{
		  get { EnsureLoaded();  if (aggInnerCoordIndices == null) return null; else return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggInnerCoordIndices); }
		  set { ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "InnerCoordIndices", value); aggInnerCoordIndices = value; }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
				  long? valueOfKey = null;
				  // Rows from a table without this column leave the field null, and the getter
				  // then returns null.
				  if (cols.Contains("InnerCoordIndices"))
					valueOfKey = row.Field<long?>("InnerCoordIndices");
				  if (valueOfKey != null)
					aggInnerCoordIndices = ObjectStore.Get<Aggregate<IfcPositiveInteger>>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
