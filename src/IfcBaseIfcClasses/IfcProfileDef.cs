/*
 * Profile definition whose ProfileType and ProfileName live in the attribute dictionary. Its two
 * inverse collections, external references and profile properties, are cached aggregate ids read
 * from a data row. ProfileType accepts either a stored enum name or an enum value and falls back
 * to AREA, so it never returns null.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public class IfcProfileDef : Instance, IfcResourceObjectSelect, ISelectClass, IInstance // ENTITY
	{
		public IfcProfileTypeEnum ProfileType
		{
			get
			{
				object value = Attributes["ProfileType"];
				// A string counts only if it exactly matches an enum member name, because
				// Enum.IsDefined is case-sensitive. For example "AREA" parses to AREA, while
				// "area", an empty string or null fall through to the checks below.
				if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcProfileTypeEnum), value))
					return (IfcProfileTypeEnum)Enum.Parse(typeof(IfcProfileTypeEnum), (string)value);
				if (value is IfcProfileTypeEnum)
					return (IfcProfileTypeEnum)value;
				// This default covers a missing, unmatched or other-typed value, so a caller
				// cannot tell it apart from a stored AREA.
				return IfcProfileTypeEnum.AREA;
			}
			set => SetAttribute("ProfileType", value);
		}

		public IfcLabel ProfileName
		{
			get => (IfcLabel)(string)Attributes["ProfileName"];
			set => SetAttribute("ProfileName", (System.String)value);
		}

		private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReference;
		public Aggregate<IfcExternalReferenceRelationship> HasExternalReference
		{
			get
			{
				EnsureLoaded();
				if (invAggHasExternalReference == null) return null;
				return ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReference);
			}
		}

		private Aggregate<IfcProfileProperties> invAggHasProperties;
		public Aggregate<IfcProfileProperties> HasProperties
		{
			get
			{
				EnsureLoaded();
				if (invAggHasProperties == null) return null;
				return ObjectStore.Get<Aggregate<IfcProfileProperties>>(invAggHasProperties);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			// Reads only this class's two inverse columns. A column that is absent or DBNull
			// leaves its field unchanged.
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			long? varHasExternalReference = (long?)null; 
			if (dataColumnCollection.Contains("HasExternalReference")) 
				varHasExternalReference = row.Field<long?>("HasExternalReference"); 
			if (varHasExternalReference != null) 
				invAggHasExternalReference = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>((long)varHasExternalReference, false, null);
			long? varHasProperties = (long?)null; 
			if (dataColumnCollection.Contains("HasProperties")) 
				varHasProperties = row.Field<long?>("HasProperties"); 
			if (varHasProperties != null) 
				invAggHasProperties = ObjectStore.Get<Aggregate<IfcProfileProperties>>((long)varHasProperties, false, null);
		}
	}
}
