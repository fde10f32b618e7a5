/*
 * Holds a named curve font whose dash pattern is an aggregate of pattern entries, each with a
 * visible and an invisible segment length. The aggregate is cached in a field filled from a data
 * row and resolved through the object store on each read. Implementing the font select lets a
 * scaled font wrap it.
 */
using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcCurveStyleFont : Ifc.Base.IfcClasses.IfcPresentationItem, Ifc.Base.IfcClasses.IfcCurveStyleFontSelect, ISelectClass, IInstance
	{
		private Aggregate<Ifc.Base.IfcClasses.IfcCurveStyleFontPattern> aggPatternList;

		public IfcLabel Name
		{
			get { return (IfcLabel)((string)Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}

		public Aggregate<IfcCurveStyleFontPattern> PatternList
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (aggPatternList == null) return null; return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcCurveStyleFontPattern>>(aggPatternList); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetAggregateAttribute(this, "PatternList", value); aggPatternList = value; }
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? aggregationId;
			aggregationId = null;
			if(columns.Contains("PatternList")) aggregationId = row.Field<long?>("PatternList");
			// A missing column or a null cell leaves the cache null, so PatternList then returns
			// null.
			if (aggregationId.HasValue) aggPatternList = ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcCurveStyleFontPattern>>(aggregationId.Value, false);
		}

	}
}
