/*
 * Holds a material profile set: Name and Description sit in the Attributes table, plus a cached
 * aggregate of member profiles and an optional composite profile. LoadValues runs the base loader,
 * then turns the MaterialProfiles and CompositeProfile id columns into cached references. The
 * getters call EnsureLoaded and resolve those references through ObjectStore, returning null if
 * nothing is cached. Setters record the value in ObjectStore before replacing the cache.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialProfileSet : IfcMaterialDefinition
	{
			
		private Aggregate<IfcMaterialProfile> aggMaterialProfiles;
		private IfcCompositeProfileDef refCompositeProfile;

		public IfcLabel Name { get { return (IfcLabel)(String)Attributes["Name"]; } set { SetAttribute("Name", (String)value); } }
		public IfcText Description { get { return (IfcText)(String)Attributes["Description"]; } set { SetAttribute("Description", (String)value); } }
		public Aggregate<IfcMaterialProfile> MaterialProfiles
		{
			get
			{
				EnsureLoaded();
				if (aggMaterialProfiles != null) return ObjectStore.Get<Aggregate<IfcMaterialProfile>>(aggMaterialProfiles);
				return null;
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcMaterialProfile>(this, "MaterialProfiles", value);
				aggMaterialProfiles = value;
			}
		}
		public IfcCompositeProfileDef CompositeProfile
		{
			get
			{
				EnsureLoaded();
				if (refCompositeProfile != null) return ObjectStore.Get<IfcCompositeProfileDef>(refCompositeProfile);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "CompositeProfile", value);
				refCompositeProfile = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

		    Nullable<Int64> mpid = null;
		    if (cols.Contains("MaterialProfiles")) mpid = row.Field<Nullable<Int64>>("MaterialProfiles");
			// A null or missing id leaves aggMaterialProfiles untouched rather than clearing it.
			if (mpid != null) aggMaterialProfiles = ObjectStore.Get<Aggregate<IfcMaterialProfile>>(mpid.Value);

		    Nullable<Int64> cpid = null;
		    if (cols.Contains("CompositeProfile")) cpid = row.Field<Nullable<Int64>>("CompositeProfile");
			if (cpid != null) refCompositeProfile = ObjectStore.Get<IfcCompositeProfileDef>(cpid.Value);
		}
		
	}
}
