/*
 * Goniometric light source that adds colour temperature, luminous flux and an emission source kind
 * as scalar attributes, plus references to a 3D placement, an appearance colour and a distribution
 * data source. The placement and colour are resolved to typed objects while loading. The
 * distribution data source is a select, so LoadValues records only its id in an Unknown
 * placeholder. The getter then resolves it through the untyped ObjectStore.Get and casts it to the
 * select interface.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLightSourceGoniometric : IfcLightSource
	{
		private IfcAxis2Placement3D refPosition;
		private IfcColourRgb refColourAppearance;
		/// <summary>
		/// Typed as IInstance. It holds either an Unknown id placeholder from loading or the object
		/// last assigned.
		/// </summary>
		private IInstance refLightDistributionDataSource;
		public IfcThermodynamicTemperatureMeasure ColourTemperature
		{
			get { return (IfcThermodynamicTemperatureMeasure)(double?)this.Attributes["ColourTemperature"]; }
			set { this.SetAttribute<double?>("ColourTemperature", (double?)value); }
		}
		public IfcLuminousFluxMeasure LuminousFlux
		{
			get { return (IfcLuminousFluxMeasure)(double?)this.Attributes["LuminousFlux"]; }
			set { this.SetAttribute<double?>("LuminousFlux", (double?)value); }
		}
		public IfcLightEmissionSourceEnum LightEmissionSource
		{
			get
			{
				object val = this.Attributes["LightEmissionSource"];
				string text = val as string;
				if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcLightEmissionSourceEnum), text))
				{
					return (IfcLightEmissionSourceEnum)Enum.Parse(typeof(IfcLightEmissionSourceEnum), text);
				}
				if (val is IfcLightEmissionSourceEnum)
				{
					return (IfcLightEmissionSourceEnum)val;
				}
				// Null, empty or unmatched values read as COMPACTFLUORESCENT.
				return IfcLightEmissionSourceEnum.COMPACTFLUORESCENT;
			}
			set { this.SetAttribute<IfcLightEmissionSourceEnum>("LightEmissionSource", value); }
		}
		public IfcAxis2Placement3D Position
		{
			get
			{
				this.EnsureLoaded();
				return refPosition == null ? null : ObjectStore.Get<IfcAxis2Placement3D>(refPosition);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcAxis2Placement3D>(this, "Position", value);
				refPosition = value;
			}
		}
		public IfcColourRgb ColourAppearance
		{
			get
			{
				this.EnsureLoaded();
				return refColourAppearance == null ? null : ObjectStore.Get<IfcColourRgb>(refColourAppearance);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "ColourAppearance", value);
				refColourAppearance = value;
			}
		}
		public IfcLightDistributionDataSourceSelect LightDistributionDataSource
		{
			get
			{
				this.EnsureLoaded();
				// The cast throws InvalidCastException if the resolved object does not implement
				// the select interface.
				return refLightDistributionDataSource == null ? null : (IfcLightDistributionDataSourceSelect)ObjectStore.Get(refLightDistributionDataSource);
			}
			set
			{
				// The value must be an Instance or null; any other implementation fails this cast
				// before anything is stored.
				ObjectStore.SetInstanceAttribute(this, "LightDistributionDataSource", (Instance)value);
				refLightDistributionDataSource = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? positionId = columns.Contains("Position") ? row.Field<long?>("Position") : null;
			if (positionId.HasValue)
			{
				refPosition = ObjectStore.Get<IfcAxis2Placement3D>(positionId.Value, false, null);
			}
			long? colourAppearanceId = columns.Contains("ColourAppearance") ? row.Field<long?>("ColourAppearance") : null;
			if (colourAppearanceId.HasValue)
			{
				refColourAppearance = ObjectStore.Get<IfcColourRgb>(colourAppearanceId.Value, false, null);
			}
			long? dataSourceId = columns.Contains("LightDistributionDataSource") ? row.Field<long?>("LightDistributionDataSource") : null;
			if (dataSourceId.HasValue)
			{
				// Unlike Position and ColourAppearance, only the id is wrapped here, and the
				// object is looked up when the getter runs.
				refLightDistributionDataSource = new Unknown(dataSourceId.Value);
			}
		}
	}
}
