/*
 * Abstract base holding two instance references, MappedTo and TexCoords, which are kept
 * differently. TexCoords stores an instance, either the one passed to the setter or one fetched
 * from the store while loading. MappedTo stores only an Unknown wrapping a numeric key. The setter
 * builds it from the key that SetInstanceAttribute returns, LoadValues builds it from the row, and
 * it is resolved through ObjectStore.Get on each read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcIndexedTextureMap : IfcTextureCoordinate
	{
		 private Unknown refMappedTo;
		 private IfcTextureVertexList refTexCoords;
		#region Explicit attribute properties
		public IfcTessellatedFaceSet /*IfcMaxLibControls.IfcTessellatedFaceSet*/ MappedTo
		{
		  get { EnsureLoaded();  if (refMappedTo == null) return null; else return ObjectStore.Get<IfcTessellatedFaceSet>(refMappedTo); }
		  set { long t = ObjectStore.SetInstanceAttribute<IfcTessellatedFaceSet>(this, "MappedTo", value); refMappedTo = new Unknown(t); }
		}
		public IfcTextureVertexList /*IfcMaxLibControls.IfcTextureVertexList*/ TexCoords
		{
		  get { EnsureLoaded();  if (refTexCoords == null) return null; else return ObjectStore.Get<IfcTextureVertexList>(refTexCoords); }
		  set { ObjectStore.SetInstanceAttribute<IfcTextureVertexList>(this, "TexCoords", value); refTexCoords = value; }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
					if (cols.Contains("MappedTo"))
					{
					  // Loading wraps the raw key without touching the object store, so no lookup
					  // happens until MappedTo is read.
					  long? valueOfKey = row.Field<long?>("MappedTo");
					  if (valueOfKey != null)
						  refMappedTo = new Unknown(valueOfKey.Value);
					}
				}
				{
				  long? valueOfKey = null;
				  if (cols.Contains("TexCoords"))
					valueOfKey = row.Field<long?>("TexCoords");
				  if (valueOfKey != null)
					refTexCoords = ObjectStore.Get<IfcTextureVertexList>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
