/*
 * Abstract base for curve segments. It keeps a transition code in the Attributes map and an
 * inverse list of the composite curves that use the segment. The transition code can be set, while
 * the inverse list has no setter and is filled only when a spreadsheet row is loaded.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSegment
	/// </summary>
	public abstract partial class IfcSegment : IfcGeometricRepresentationItem
	{
		[DataMember(Order = 0)]
		public IfcTransitionCode Transition
		{
			get
			{
				// Accepts two forms of stored value: a non-empty string naming a defined
				// IfcTransitionCode member, such as "CONTINUOUS", which Enum.Parse converts, or a
				// boxed IfcTransitionCode, which is cast directly. IsDefined compares names
				// exactly, so a numeric string fails this check.
				object val = this.Attributes["Transition"];
				if (val is string && !string.IsNullOrEmpty((string) val) && Enum.IsDefined(typeof(IfcTransitionCode), val))
					return (IfcTransitionCode) Enum.Parse(typeof(IfcTransitionCode), (string)val);
				if (val is IfcTransitionCode)
					return (IfcTransitionCode) val;
				// Any other stored value, including null or an unknown name, gives CONTINUOUS.
				return IfcTransitionCode.CONTINUOUS; //an invalid value, but an output should always have value present
				}
			set
			{
				this.SetAttribute<IfcTransitionCode>("Transition", value);
			}
		}

		/// <summary>
		/// Filled only by LoadValues. A segment built in code reads back null here.
		/// </summary>
		private Aggregate<IfcCompositeCurve> invAggUsingCurves;
		/// <summary>
		/// INVERSE 	
		/// </summary>
		public Aggregate<IfcCompositeCurve> UsingCurves
		{
			get
			{
				EnsureLoaded();
				if (this.invAggUsingCurves == null) { return null; }
				return ObjectStore.Get<Aggregate<IfcCompositeCurve>>(this.invAggUsingCurves);
			}
		}

		/// <summary>
		/// Populate with values from a spreadsheet row, used to deserialize from spreadsheets
		/// </summary>
		protected override void LoadValues(DataRow row)
		{
			// Transition needs no column handling here because its value is kept in Attributes.
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

			if (cols.Contains("UsingCurves"))
			{
				long? ptrUsingCurves = row.Field<long?>("UsingCurves");
				if (ptrUsingCurves.HasValue)
				{
					this.invAggUsingCurves = ObjectStore.Get<Aggregate<IfcCompositeCurve>>(ptrUsingCurves.Value);
				}
			}
		}
	}
}
