/*
 * Adds a positive-integer list, TexCoordIndex, held as an object-store handle. Both the setter and
 * LoadValues write the same field. The getter calls EnsureLoaded and resolves the handle,
 * returning null when neither has supplied one.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcIndexedTriangleTextureMap : IfcIndexedTextureMap
	{
		 private Aggregate<IfcPositiveInteger> aggTexCoordIndex;
		#region Explicit attribute properties
		public Aggregate<IfcPositiveInteger> /*LIST[1:?] IfcMaxLibControls.IfcPositiveInteger*/ TexCoordIndex
		{
		  get { EnsureLoaded();  if (aggTexCoordIndex == null) return null; else return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggTexCoordIndex); }
		  set { ObjectStore.SetAggregateAttribute<IfcPositiveInteger>(this, "TexCoordIndex", value); aggTexCoordIndex = value; }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
				  // A null key leaves any handle already set intact.
				  long? valueOfKey = null;
				  if (cols.Contains("TexCoordIndex"))
					valueOfKey = row.Field<long?>("TexCoordIndex");
				  if (valueOfKey != null)
					aggTexCoordIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
