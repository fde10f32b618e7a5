namespace Ifc.Base.IfcClasses
{
	using System.Data;

	/// <summary>
	/// An IfcRelAssignesToProduct object is a rather special association that is used as a means to associate a product specification to a product or a product type. This allows to create its assignment to an occurrence or product type. The IfcProductSpecification defines the performance, materials, and supplier information of the product that has been specified. It can therefore be used to specify to the quantities of sheet material to be ordered for a batch of joinery items, such as tables or doors.
	/// </summary>
	public class IfcRelAssignsToProduct : IfcRelAssigns
	{
		/// <summary>
		/// General instance field because the product may be a specification or a type; loading
		/// stores only the id.
		/// </summary>
		private IInstance refRelatingProduct;

		/// <summary>
		/// Product specification or product type that is assigned to members of the RelatedObjects.
		/// </summary>
		public IfcProductSelect RelatingProduct
		{
			get
			{
				EnsureLoaded();
				if (refRelatingProduct == null) return null;
				// The untyped store result is cast to the select type, which throws if the stored
				// instance is not one of its members.
				return (IfcProductSelect)ObjectStore.Get(refRelatingProduct);
			}
			set
			{
				// The value is cast to Instance for the store call and then kept as given.
				ObjectStore.SetInstanceAttribute(this, "RelatingProduct", (Instance)value);
				refRelatingProduct = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingProduct;
			intRelatingProduct = null;
			#pragma warning disable CS0162
			// A missing column or null cell leaves the product unset.
			if (cols.Contains("RelatingProduct")) intRelatingProduct = row.Field<long?>("RelatingProduct");
			#pragma warning restore CS0162
			if (intRelatingProduct != null) refRelatingProduct = new Unknown((long)intRelatingProduct);
		}
	}

}
