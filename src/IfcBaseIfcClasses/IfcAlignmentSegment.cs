using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// A part of the 2D or 3D positioning element describing a geometric or civil-engineering related segment.
	/// </summary>
	public class IfcAlignmentSegment : IfcLinearElement
	{
		/// <summary>
		/// The selection of parameter defined sections of the IfcAlignment, such as IfcAlignmentCantSegment or %IfcAlignmentHorizontalSegmentIfcAlignmentVerticalSegment. Each IfcAlignmentParameterSegment provides all the parameters required to calculate the position and orientation of any part of the IfcProduct within this segment.
		/// </summary>
		/// <value>
		/// SELECT of IfcAlignmentParameterSegment / IfcAlignmentCantSegment / IfcAlignmentHorizontalSegment / IfcAlignmentVerticalSegment / 
		/// </value>
		/// <remarks>
		///  The subtypes of the select are further known subtypes of IfcAlignmentParameterSegment. They are defined in their sections and extended main Schemes. 
		/// </remarks>
		private Unknown refDesignParameters;
		/// <summary>
		/// The selection of parameter defined sections of the IfcAlignment, such as IfcAlignmentCantSegment or %IfcAlignmentHorizontalSegmentIfcAlignmentVerticalSegment. Each IfcAlignmentParameterSegment provides all the parameters required to calculate the position and orientation of any part of the IfcProduct within this segment.
		/// </summary>
		/// <value>
		/// SELECT of IfcAlignmentParameterSegment / IfcAlignmentCantSegment / IfcAlignmentHorizontalSegment / IfcAlignmentVerticalSegment / 
		/// </value>
		/// <remarks>
		///  The subtypes of the select are further known subtypes of IfcAlignmentParameterSegment. They are defined in their sections and extended main Schemes. 
		/// </remarks>
		public IfcAlignmentParameterSegment DesignParameters 
		{
			// EnsureLoaded fills refDesignParameters from the row before the null test.
			get
			{
				this.EnsureLoaded();
				if (refDesignParameters == null)
				{
					return null;
				}
				// The field holds only an id wrapper; the concrete segment subtype is resolved by
				// the store on each read.
				return ObjectStore.Get<IfcAlignmentParameterSegment>(refDesignParameters);
			}
			set {
				// The cache keeps the id returned by the store, not the passed instance. A later
				// read therefore always goes back through the store.
				long instId = ObjectStore.SetInstanceAttribute(this, "DesignParameters", value);
				refDesignParameters = new Unknown(instId);
			}
		}

		/// <summary>
		/// This calls the base class first, then reads the design-parameter id if the column
		/// exists.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cs = row.Table.Columns;
			long? refDesignParametersId = null;
			// The check guards against tables without this column, where Field would throw.
			if (cs.Contains("DesignParameters"))
			{
				refDesignParametersId = row.Field<long?>("DesignParameters");
			}
			// A null id leaves the previous reference in place.
			if (refDesignParametersId.HasValue)
			{
				refDesignParameters = new Unknown(refDesignParametersId.Value);
			}
		}
	}
}
