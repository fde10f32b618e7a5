/*
 * Relationship between two properties, with an Expression text. Both property ends are held as
 * Unknown id placeholders, filled from the row after the base columns or from the ids ObjectStore
 * returns on set, and resolved to IfcProperty on each read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcPropertyDependencyRelationship : IfcResourceLevelRelationship // ENTITY
	{
		public IfcText Expression
		{
			get => (IfcText)(string)Attributes["Expression"];
			set => SetAttribute("Expression", (System.String)value);
		}

		private Unknown refDependingProperty;
		public IfcProperty DependingProperty
		{
			get
			{
				EnsureLoaded();
				if (refDependingProperty == null) return null;
				return ObjectStore.Get<IfcProperty>(refDependingProperty);
			}
			set
			{
				// Only the id is kept, so the getter resolves that id through ObjectStore rather
				// than returning the passed object.
				long refId = ObjectStore.SetInstanceAttribute(this, "DependingProperty", value);
				refDependingProperty = new Unknown(refId);
			}
		}

		private Unknown refDependantProperty;
		public IfcProperty DependantProperty
		{
			get
			{
				EnsureLoaded();
				if (refDependantProperty == null) return null;
				return ObjectStore.Get<IfcProperty>(refDependantProperty);
			}
			set
			{
				long refId = ObjectStore.SetInstanceAttribute(this, "DependantProperty", value);
				refDependantProperty = new Unknown(refId);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			// The two ends come from separate columns and are loaded independently, so a row may
			// set one end and leave the other null.
			long? refIdDependingProperty = (long?)null;
			if (dataColumnCollection.Contains("DependingProperty"))
				refIdDependingProperty = row.Field<long?>("DependingProperty");
			if (refIdDependingProperty != null)
				refDependingProperty = new Unknown((long)refIdDependingProperty);
			long? refIdDependantProperty = (long?)null;
			if (dataColumnCollection.Contains("DependantProperty"))
				refIdDependantProperty = row.Field<long?>("DependantProperty");
			if (refIdDependantProperty != null)
				refDependantProperty = new Unknown((long)refIdDependantProperty);
		}
	}
}
