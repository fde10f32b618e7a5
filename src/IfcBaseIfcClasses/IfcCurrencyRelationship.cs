using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Relationship between two monetary units. The scalar attributes live in the shared attribute
	/// table, while the three references are cached here as store handles.
	/// </summary>
	public class IfcCurrencyRelationship : Ifc.Base.IfcClasses.IfcResourceLevelRelationship
	{
		private Ifc.Base.IfcClasses.IfcMonetaryUnit refRelatingMonetaryUnit;
		private Ifc.Base.IfcClasses.IfcMonetaryUnit refRelatedMonetaryUnit;
		private Ifc.Base.IfcClasses.IfcLibraryInformation refRateSource;

		public IfcPositiveRatioMeasure ExchangeRate
		{
			// An unset attribute gives null, so the getter yields whatever IfcPositiveRatioMeasure
			// makes of a null double.
			get { return (IfcPositiveRatioMeasure)((double?)Attributes["ExchangeRate"]); }
			set { SetAttribute("ExchangeRate", (double?)value); }
		}

		public IfcDateTime RateDateTime
		{
			get { return (IfcDateTime)((string)Attributes["RateDateTime"]); }
			set { SetAttribute("RateDateTime", (string)value); }
		}

		public IfcMonetaryUnit RelatingMonetaryUnit
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refRelatingMonetaryUnit == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcMonetaryUnit>(refRelatingMonetaryUnit); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "RelatingMonetaryUnit", value); refRelatingMonetaryUnit = value; }
		}

		public IfcMonetaryUnit RelatedMonetaryUnit
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refRelatedMonetaryUnit == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcMonetaryUnit>(refRelatedMonetaryUnit); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "RelatedMonetaryUnit", value); refRelatedMonetaryUnit = value; }
		}

		public IfcLibraryInformation RateSource
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refRateSource == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcLibraryInformation>(refRateSource); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "RateSource", value); refRateSource = value; }
		}


		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			// A row from a table without this column leaves the reference unset instead of
			// failing. A null cell does the same.
			if(columns.Contains("RelatingMonetaryUnit")) referencedId = row.Field<long?>("RelatingMonetaryUnit");
			// The false argument is passed to the store for each handle fetched while loading, for
			// all three references.
			if (referencedId.HasValue) refRelatingMonetaryUnit = ObjectStore.Get<IfcMonetaryUnit>(referencedId.Value, false);
			referencedId = null;
			if(columns.Contains("RelatedMonetaryUnit")) referencedId = row.Field<long?>("RelatedMonetaryUnit");
			if (referencedId.HasValue) refRelatedMonetaryUnit = ObjectStore.Get<IfcMonetaryUnit>(referencedId.Value, false);
			referencedId = null;
			if(columns.Contains("RateSource")) referencedId = row.Field<long?>("RateSource");
			if (referencedId.HasValue) refRateSource = ObjectStore.Get<IfcLibraryInformation>(referencedId.Value, false);
		}

	}
}
