/*
 * Directional light source that adds an orientation reference to the inherited light attributes,
 * loaded by id and resolved through ObjectStore on read.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLightSourceDirectional : IfcLightSource
	{
		private IfcDirection refOrientation;
		public IfcDirection Orientation
		{
			get
			{
				this.EnsureLoaded();
				return refOrientation == null ? null : ObjectStore.Get<IfcDirection>(refOrientation);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "Orientation", value);
				refOrientation = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// Inherited columns such as LightColour are loaded before Orientation.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? orientationId = columns.Contains("Orientation") ? row.Field<long?>("Orientation") : null;
			if (orientationId.HasValue)
			{
				// The id becomes an object here, and the getter later passes that object back
				// through ObjectStore.Get.
				refOrientation = ObjectStore.Get<IfcDirection>(orientationId.Value, false, null);
			}
		}
	}
}
