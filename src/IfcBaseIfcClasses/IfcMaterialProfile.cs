/*
 * Models a material profile: Name, Description, Priority and Category live in the Attributes
 * table, while Material, Profile and the inverse ToMaterialProfileSet are cached references filled
 * by LoadValues after the base loader runs. Getters call EnsureLoaded and resolve the cache
 * through ObjectStore, returning null when nothing is cached; setters write to the store first and
 * then update the cache.
 */
using System;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMaterialProfile : IfcMaterialDefinition
	{
			
		private IfcMaterial refMaterial;
		/// <summary>
		/// Kept as an Unknown wrapping a store id rather than a typed value; the getter resolves it
		/// as an IfcProfileDef.
		/// </summary>
		private Unknown refProfile;

		public IfcLabel Name { get { return (IfcLabel)(String)Attributes["Name"]; } set { SetAttribute("Name", (String)value); } }
		public IfcText Description { get { return (IfcText)(String)Attributes["Description"]; } set { SetAttribute("Description", (String)value); } }
		public IfcInteger Priority { get { return (IfcInteger)(Int32?)Attributes["Priority"]; } set { SetAttribute("Priority", (Int32?)value); } }
		public IfcLabel Category { get { return (IfcLabel)(String)Attributes["Category"]; } set { SetAttribute("Category", (String)value); } }
		public IfcMaterial Material
		{
			get
			{
				EnsureLoaded();
				if (refMaterial != null) return ObjectStore.Get<IfcMaterial>(refMaterial);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "Material", value);
				refMaterial = value;
			}
		}
		public IfcProfileDef Profile
		{
			get
			{
				EnsureLoaded();
				if (refProfile != null) return ObjectStore.Get<IfcProfileDef>(refProfile);
				return null;
			}
			set
			{
		        Int64 objectstoreid = ObjectStore.SetInstanceAttribute(this, "Profile", value);
			    // The id returned by SetInstanceAttribute is wrapped, so set and loaded profiles
			    // are read back the same way.
			    refProfile = new Unknown(objectstoreid);
			}
		}
		
		private Aggregate<IfcMaterialProfileSet> invAggRefToMaterialProfileSet;
		
		/// <summary>Inverse attribute that returns the material profile set this profile belongs to.</summary>
		public IfcMaterialProfileSet ToMaterialProfileSet
		{
			get
			{
				EnsureLoaded();
				if (invAggRefToMaterialProfileSet != null)
				{
					Aggregate<IfcMaterialProfileSet> set = ObjectStore.Get<Aggregate<IfcMaterialProfileSet>>(invAggRefToMaterialProfileSet);
					// Only the first set is returned, and an empty aggregate gives null just as a
					// missing one does.
					if (set.Count > 0) return set[0];
				}
				return null;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

            Nullable<Int64> mid = null;
            // An absent column or a DBNull cell leaves the id null, so the field keeps its
            // previous value rather than being cleared.
            if (cols.Contains("Material")) mid = row.Field<Nullable<Int64>>("Material");
            if (mid != null) refMaterial = ObjectStore.Get<IfcMaterial>(mid.Value);
			
            Nullable<Int64> pid = null;
            if (cols.Contains("Profile")) pid = row.Field<Nullable<Int64>>("Profile");
            if (pid != null) refProfile = new Unknown(pid.Value);
			
			Nullable<Int64> invToMaterialProfileSet = null;
			if (cols.Contains("ToMaterialProfileSet")) invToMaterialProfileSet = row.Field<Nullable<Int64>>("ToMaterialProfileSet");
			if (invToMaterialProfileSet != null) invAggRefToMaterialProfileSet = ObjectStore.Get<Aggregate<IfcMaterialProfileSet>>(invToMaterialProfileSet.Value);
		}
	}
}
