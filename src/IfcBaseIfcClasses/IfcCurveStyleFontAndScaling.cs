/*
 * Pairs a curve font with a positive scaling factor and a name. The font is kept as an untyped
 * instance reference: rows load it as an Unknown id wrapper, and the getter resolves it through
 * the object store and casts it to the font select, which IfcCurveStyleFont implements.
 */
using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcCurveStyleFontAndScaling : Ifc.Base.IfcClasses.IfcPresentationItem, Ifc.Base.IfcClasses.IfcCurveFontOrScaledCurveFontSelect, Ifc.Base.ISelectClass, IInstance
	{
		private IInstance refCurveStyleFont;

		public IfcLabel Name
		{
			get { return (IfcLabel)((string)Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}

		public IfcPositiveRatioMeasure CurveFontScaling
		{
			get { return (IfcPositiveRatioMeasure)((double?)Attributes["CurveFontScaling"]); }
			set { SetAttribute("CurveFontScaling", (double?)value); }
		}

		/// <summary>
		/// The setter casts to Instance, so a value that is not an Instance throws before anything
		/// is stored; null passes through the cast.
		/// </summary>
		public IfcCurveStyleFontSelect CurveStyleFont
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refCurveStyleFont == null) return null; return (Ifc.Base.IfcClasses.IfcCurveStyleFontSelect)ObjectStore.Get(refCurveStyleFont); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "CurveStyleFont", (Instance)value); refCurveStyleFont = value; }
		}


		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("CurveStyleFont")) referencedId = row.Field<long?>("CurveStyleFont");
			if (referencedId.HasValue) refCurveStyleFont = new Unknown(referencedId.Value);
		}

	}
}
