/*
 * Abstract property base with Name and Specification text attributes and six read-only inverse
 * collections: the property sets and complex properties that contain it, two sets of dependency
 * relationships, and its constraints and approvals. LoadValues first lets IfcPropertyAbstraction
 * read its external-reference column, then reads one aggregate id per inverse column. Each getter
 * resolves its cached aggregate through ObjectStore after EnsureLoaded.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcProperty : IfcPropertyAbstraction // ENTITY
	{
		/// <summary>
		/// Stored as an IfcIdentifier, not the IfcLabel used by IfcProductRepresentation.Name. The
		/// getter's string cast throws if the attribute holds any non-string object.
		/// </summary>
		public IfcIdentifier Name
		{
			get => (IfcIdentifier)(string)Attributes["Name"];
			set => SetAttribute("Name", (System.String)value);
		}

		public IfcText Specification
		{
			get => (IfcText)(string)Attributes["Specification"];
			set => SetAttribute("Specification", (System.String)value);
		}

		private Aggregate<IfcPropertySet> invAggPartOfPset;
		public Aggregate<IfcPropertySet> PartOfPset
		{
			get
			{
				// EnsureLoaded runs before the null check because, in this class, these fields are
				// assigned only in LoadValues. A null field means no id was read for the column.
				EnsureLoaded();
				if (invAggPartOfPset == null) return null;
				return ObjectStore.Get<Aggregate<IfcPropertySet>>(invAggPartOfPset);
			}
		}

		/// <summary>
		/// PropertyForDependance and PropertyDependsOn share the element type
		/// IfcPropertyDependencyRelationship but come from separate columns, so swapping the column
		/// names would silently swap the two lists.
		/// </summary>
		private Aggregate<IfcPropertyDependencyRelationship> invAggPropertyForDependance;
		public Aggregate<IfcPropertyDependencyRelationship> PropertyForDependance
		{
			get
			{
				EnsureLoaded();
				if (invAggPropertyForDependance == null) return null;
				return ObjectStore.Get<Aggregate<IfcPropertyDependencyRelationship>>(invAggPropertyForDependance);
			}
		}

		private Aggregate<IfcPropertyDependencyRelationship> invAggPropertyDependsOn;
		public Aggregate<IfcPropertyDependencyRelationship> PropertyDependsOn
		{
			get
			{
				EnsureLoaded();
				if (invAggPropertyDependsOn == null) return null;
				return ObjectStore.Get<Aggregate<IfcPropertyDependencyRelationship>>(invAggPropertyDependsOn);
			}
		}

		private Aggregate<IfcComplexProperty> invAggPartOfComplex;
		public Aggregate<IfcComplexProperty> PartOfComplex
		{
			get
			{
				EnsureLoaded();
				if (invAggPartOfComplex == null) return null;
				return ObjectStore.Get<Aggregate<IfcComplexProperty>>(invAggPartOfComplex);
			}
		}

		private Aggregate<IfcResourceConstraintRelationship> invAggHasConstraints;
		public Aggregate<IfcResourceConstraintRelationship> HasConstraints
		{
			get
			{
				EnsureLoaded();
				if (invAggHasConstraints == null) return null;
				return ObjectStore.Get<Aggregate<IfcResourceConstraintRelationship>>(invAggHasConstraints);
			}
		}

		private Aggregate<IfcResourceApprovalRelationship> invAggHasApprovals;
		public Aggregate<IfcResourceApprovalRelationship> HasApprovals
		{
			get
			{
				EnsureLoaded();
				if (invAggHasApprovals == null) return null;
				return ObjectStore.Get<Aggregate<IfcResourceApprovalRelationship>>(invAggHasApprovals);
			}
		}

		protected override void LoadValues(System.Data.DataRow row) 
		{
			// Base columns are read first, so the external-reference inverse is set before this
			// class's six.
			base.LoadValues(row);
			System.Data.DataColumnCollection dataColumnCollection = row.Table.Columns; 
			// Each block repeats one pattern. An absent column or DBNull cell leaves the id null
			// and the field untouched. A present id, for example 42, becomes
			// ObjectStore.Get<Aggregate<IfcPropertySet>>(42, false, null) and is cached.
			long? varPartOfPset = (long?)null; 
			if (dataColumnCollection.Contains("PartOfPset")) 
				varPartOfPset = row.Field<long?>("PartOfPset"); 
			if (varPartOfPset != null) 
				invAggPartOfPset = ObjectStore.Get<Aggregate<IfcPropertySet>>((long)varPartOfPset, false, null);
			long? varPropertyForDependance = (long?)null; 
			if (dataColumnCollection.Contains("PropertyForDependance")) 
				varPropertyForDependance = row.Field<long?>("PropertyForDependance"); 
			if (varPropertyForDependance != null) 
				invAggPropertyForDependance = ObjectStore.Get<Aggregate<IfcPropertyDependencyRelationship>>((long)varPropertyForDependance, false, null);
			long? varPropertyDependsOn = (long?)null; 
			if (dataColumnCollection.Contains("PropertyDependsOn")) 
				varPropertyDependsOn = row.Field<long?>("PropertyDependsOn"); 
			if (varPropertyDependsOn != null) 
				invAggPropertyDependsOn = ObjectStore.Get<Aggregate<IfcPropertyDependencyRelationship>>((long)varPropertyDependsOn, false, null);
			long? varPartOfComplex = (long?)null; 
			if (dataColumnCollection.Contains("PartOfComplex")) 
				varPartOfComplex = row.Field<long?>("PartOfComplex"); 
			if (varPartOfComplex != null) 
				invAggPartOfComplex = ObjectStore.Get<Aggregate<IfcComplexProperty>>((long)varPartOfComplex, false, null);
			long? varHasConstraints = (long?)null; 
			if (dataColumnCollection.Contains("HasConstraints")) 
				varHasConstraints = row.Field<long?>("HasConstraints"); 
			if (varHasConstraints != null) 
				invAggHasConstraints = ObjectStore.Get<Aggregate<IfcResourceConstraintRelationship>>((long)varHasConstraints, false, null);
			long? varHasApprovals = (long?)null; 
			if (dataColumnCollection.Contains("HasApprovals")) 
				varHasApprovals = row.Field<long?>("HasApprovals"); 
			if (varHasApprovals != null) 
				invAggHasApprovals = ObjectStore.Get<Aggregate<IfcResourceApprovalRelationship>>((long)varHasApprovals, false, null);
		}
	}
}
