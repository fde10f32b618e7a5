using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Line style for presentation. Font and colour are select types, so they are held as IInstance
	/// handles and cast when read.
	/// </summary>
	public class IfcCurveStyle : Ifc.Base.IfcClasses.IfcPresentationStyle
	{
		private IInstance refCurveFont;
		private IInstance refCurveColour;


		/// <summary>
		/// CurveWidth is a select value and is stored as a raw object.
		/// </summary>
		public object CurveWidth
		{
			get { return Attributes["CurveWidth"]; }
			set { SetAttribute("CurveWidth", value); }
		}

		public IfcBoolean ModelOrDraughting
		{
			get { return (IfcBoolean)((bool?)Attributes["ModelOrDraughting"]); }
			set { SetAttribute("ModelOrDraughting", (bool?)value); }
		}

		public IfcCurveFontOrScaledCurveFontSelect CurveFont
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refCurveFont == null) return null; return (Ifc.Base.IfcClasses.IfcCurveFontOrScaledCurveFontSelect)ObjectStore.Get(refCurveFont); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "CurveFont", (Instance)value); refCurveFont = value; }
		}

		public IfcColour CurveColour
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refCurveColour == null) return null; return (Ifc.Base.IfcClasses.IfcColour)ObjectStore.Get(refCurveColour); }
			//when setting the property make sure to overwrite the underlaying store
			set { ObjectStore.SetInstanceAttribute(this, "CurveColour", (Instance)value); refCurveColour = value; }
		}


		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("CurveFont")) referencedId = row.Field<long?>("CurveFont");
			// Both select references load as Unknown ids, because the store cannot pick a concrete
			// type from the row.
			if (referencedId.HasValue) refCurveFont = new Unknown(referencedId.Value);
			referencedId = null;
			if(columns.Contains("CurveColour")) referencedId = row.Field<long?>("CurveColour");
			if (referencedId.HasValue) refCurveColour = new Unknown(referencedId.Value);
		}

	}
}
