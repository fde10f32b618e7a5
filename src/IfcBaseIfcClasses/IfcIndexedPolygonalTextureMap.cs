/*
 * Adds a list of texture-coordinate index sets, TexCoordIndices, held as an object-store handle.
 * The base loader runs first. The getter returns null until the setter runs or LoadValues finds a
 * non-null key in the row.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcIndexedPolygonalTextureMap : IfcIndexedTextureMap
	{
		 private Aggregate<IfcTextureCoordinateIndices> aggTexCoordIndices;
		#region Explicit attribute properties
		public Aggregate<IfcTextureCoordinateIndices> /*LIST[1:?] IfcMaxLibControls.IfcTextureCoordinateIndices*/ TexCoordIndices
		{
		  get { EnsureLoaded();  if (aggTexCoordIndices == null) return null; else return ObjectStore.Get<Aggregate<IfcTextureCoordinateIndices>>(aggTexCoordIndices); }
		  // The field keeps the object passed in, but later reads still resolve it through
		  // ObjectStore.Get rather than returning it directly.
		  set { ObjectStore.SetAggregateAttribute<IfcTextureCoordinateIndices>(this, "TexCoordIndices", value); aggTexCoordIndices = value; }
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
				  if (cols.Contains("TexCoordIndices"))
					valueOfKey = row.Field<long?>("TexCoordIndices");
				  if (valueOfKey != null)
					aggTexCoordIndices = ObjectStore.Get<Aggregate<IfcTextureCoordinateIndices>>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
