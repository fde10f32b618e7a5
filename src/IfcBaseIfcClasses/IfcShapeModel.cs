namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcShapeModel  ABSTRACT SUPERTYPE OF (IfcShapeRepresentation )
	/// </summary>
	public abstract partial class IfcShapeModel : IfcRepresentation
	{
		/// <summary>
		/// Inverse of IfcShapeAspect.ShapeRepresentations; read-only and filled only from a loaded
		/// row.
		/// </summary>
		private Aggregate<IfcShapeAspect> invAggOfShapeAspect;
		/// <summary>
		/// INVERSE 	
		/// </summary>
		public Aggregate<IfcShapeAspect> OfShapeAspect
		{
			get
			{
				EnsureLoaded();
				if (this.invAggOfShapeAspect == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcShapeAspect>>(this.invAggOfShapeAspect);
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			// Base columns load first so the inherited representation attributes are set before
			// the inverse.
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

			if (cols.Contains("OfShapeAspect"))
			{
				long? ptrOfShapeAspect = row.Field<long?>("OfShapeAspect");
				if (ptrOfShapeAspect.HasValue)
				{
					this.invAggOfShapeAspect = ObjectStore.Get<Aggregate<IfcShapeAspect>>(ptrOfShapeAspect.Value);
				}
			}
		}
	}
}
