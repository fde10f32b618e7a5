/*
 * Simple property that names a usage and points at one referenced object of the
 * IfcObjectReferenceSelect type. The reference is kept as an Unknown id when loaded from a row and
 * as the passed object when set.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertyReferenceValue : IfcSimpleProperty // ENTITY
	{
		public IfcText UsageName
		{
			get => (IfcText)(string)Attributes["UsageName"];
			set => SetAttribute("UsageName", (System.String)value);
		}

		private IInstance refPropertyReference;
		public IfcObjectReferenceSelect PropertyReference
		{
			get
			{
				EnsureLoaded();
				if (refPropertyReference == null) return null;
				// ObjectStore.Get resolves the placeholder or the stored instance, and the result
				// must implement IfcObjectReferenceSelect or the cast throws.
				return (IfcObjectReferenceSelect)ObjectStore.Get(refPropertyReference);
			}
			set { ObjectStore.SetInstanceAttribute(this,"PropertyReference",(Instance)(object)value); refPropertyReference = (IInstance)value; }
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? refIdPropertyReference = (long?)null;
			if (dataColumnCollection.Contains("PropertyReference"))
				refIdPropertyReference = row.Field<long?>("PropertyReference");
			if (refIdPropertyReference != null)
				refPropertyReference = new Unknown((long)refIdPropertyReference);
		}
	}
}
