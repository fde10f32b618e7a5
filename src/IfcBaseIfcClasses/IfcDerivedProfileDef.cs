using System.Linq;
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Profile derived from a parent profile by a 2D transformation operator. Both references are
	/// stored as Unknown ids.
	/// </summary>
	public class IfcDerivedProfileDef : Ifc.Base.IfcClasses.IfcProfileDef
	{
		private Ifc.Base.Unknown refParentProfile;
		private Ifc.Base.Unknown refOperator;


		public IfcLabel Label
		{
			get { return (IfcLabel)((string)Attributes["Label"]); }
			set { SetAttribute("Label", (string)value); }
		}

		public IfcProfileDef ParentProfile
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refParentProfile == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcProfileDef>(refParentProfile); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "ParentProfile", value); refParentProfile = new Ifc.Base.Unknown(OwningInstanceId); }
		}

		public IfcCartesianTransformationOperator2D Operator
		{
			//when accessing the property ensure that the instance is loaded
			get { EnsureLoaded(); if (refOperator == null) return null; return ObjectStore.Get<Ifc.Base.IfcClasses.IfcCartesianTransformationOperator2D>(refOperator); }
			//when setting the property make sure to overwrite the underlaying store
			set { long OwningInstanceId = ObjectStore.SetInstanceAttribute(this, "Operator", value); refOperator = new Ifc.Base.Unknown(OwningInstanceId); }
		}


		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns;
			long? referencedId;
			referencedId = null;
			if(columns.Contains("ParentProfile")) referencedId = row.Field<long?>("ParentProfile");
			// ParentProfile is wrapped without fetching it, so a profile can load even if its
			// parent has not been read yet.
			if (referencedId.HasValue) refParentProfile = new Unknown(referencedId.Value);
			referencedId = null;
			if(columns.Contains("Operator")) referencedId = row.Field<long?>("Operator");
			// Operator is handled the same way. A missing column keeps any previous handle.
			if (referencedId.HasValue) refOperator = new Unknown(referencedId.Value);
		}

	}
}
