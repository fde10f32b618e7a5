/*
 * Maps a resource-assignment row onto RelatingResource, keeping the id from LoadValues as an
 * Unknown and resolving it through ObjectStore only when the getter runs.
 */
namespace Ifc.Base.IfcClasses
{
	using System.Data;

	public class IfcRelAssignsToResource : IfcRelAssigns
	{
		private IInstance refRelatingResource;

		/// <summary>
		/// The IfcResource containing the objects.
		/// </summary>
		public IfcResourceSelect RelatingResource
		{
			get
			{
				EnsureLoaded();
				if (refRelatingResource == null) return null;
				return (IfcResourceSelect)ObjectStore.Get(refRelatingResource);
			}
			set
			{
				// A non-null value that is not an Instance makes this cast throw, so nothing is
				// stored or cached.
				ObjectStore.SetInstanceAttribute(this, "RelatingResource", (Instance)value);
				refRelatingResource = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;
			long? intRelatingResource;
			intRelatingResource = null;
			#pragma warning disable CS0162
			if (cols.Contains("RelatingResource")) intRelatingResource = row.Field<long?>("RelatingResource");
			#pragma warning restore CS0162
			if (intRelatingResource != null) refRelatingResource = new Unknown((long)intRelatingResource);
		}
	}

}
