/*
 * Gives processes an identification, a long description, two lists of IfcRelSequence and one list
 * of IfcRelAssignsToProcess. The two text values live in the Attributes map and are converted on
 * each read. The lists are read-only aggregate handles that LoadValues reads from a data row after
 * base.LoadValues. Their getters call EnsureLoaded before resolving through ObjectStore.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcProcess : IfcObject, IfcProcessSelect
	{

		/// <summary>
		/// Primitive type IfcIdentifier that represents IfcProcess.Identification.
		/// </summary>
		public IfcIdentifier Identification {
			// The value is cast to string before conversion, so a stored non-string value throws
			// InvalidCastException on read.
			get { return (IfcIdentifier)(string)(Attributes["Identification"]); }
			set { SetAttribute("Identification", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcText that represents IfcProcess.LongDescription.
		/// </summary>
		public IfcText LongDescription {
			get { return (IfcText)(string)(Attributes["LongDescription"]); }
			set { SetAttribute("LongDescription", (string)value); }
		}
		

		/// <summary>
		/// IsPredecessorTo and IsSuccessorFrom share the IfcRelSequence element type but are read
		/// from separate columns and cached separately.
		/// </summary>
		private Aggregate<IfcRelSequence> invAggIsPredecessorTo;

		/// <summary>
		/// IInstance that represents IfcProcess.IsPredecessorTo.
		/// </summary>
		public Aggregate<IfcRelSequence> IsPredecessorTo {
			get {
				EnsureLoaded();
				if (invAggIsPredecessorTo == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelSequence>>(invAggIsPredecessorTo);
			}
		}
		

		private Aggregate<IfcRelSequence> invAggIsSuccessorFrom;

		/// <summary>
		/// IInstance that represents IfcProcess.IsSuccessorFrom.
		/// </summary>
		public Aggregate<IfcRelSequence> IsSuccessorFrom {
			get {
				EnsureLoaded();
				if (invAggIsSuccessorFrom == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelSequence>>(invAggIsSuccessorFrom);
			}
		}
		

		/// <summary>
		/// Has no setter; only LoadValues assigns this handle.
		/// </summary>
		private Aggregate<IfcRelAssignsToProcess> invAggOperatesOn;

		/// <summary>
		/// IInstance that represents IfcProcess.OperatesOn.
		/// </summary>
		public Aggregate<IfcRelAssignsToProcess> OperatesOn {
			get {
				EnsureLoaded();
				if (invAggOperatesOn == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcRelAssignsToProcess>>(invAggOperatesOn);
			}
		}
		
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						// Each of the three lists is optional. A missing column or a null id
						// leaves its handle untouched, and a handle never assigned makes its
						// getter return null.
						var cols = row.Table.Columns; long? aggIdIsPredecessorTo=null; if (cols.Contains("IsPredecessorTo")) { aggIdIsPredecessorTo = row.Field<long?>("IsPredecessorTo"); } 
			if (aggIdIsPredecessorTo !=null) { invAggIsPredecessorTo = ObjectStore.Get<Aggregate<IfcRelSequence>>((long)aggIdIsPredecessorTo, false, null); }
						var cols1 = row.Table.Columns; long? aggIdIsSuccessorFrom=null; if (cols1.Contains("IsSuccessorFrom")) { aggIdIsSuccessorFrom = row.Field<long?>("IsSuccessorFrom"); } 
			if (aggIdIsSuccessorFrom !=null) { invAggIsSuccessorFrom = ObjectStore.Get<Aggregate<IfcRelSequence>>((long)aggIdIsSuccessorFrom, false, null); }
						var cols2 = row.Table.Columns; long? aggIdOperatesOn=null; if (cols2.Contains("OperatesOn")) { aggIdOperatesOn = row.Field<long?>("OperatesOn"); } 
			if (aggIdOperatesOn !=null) { invAggOperatesOn = ObjectStore.Get<Aggregate<IfcRelAssignsToProcess>>((long)aggIdOperatesOn, false, null); }

		}
	}
	// IFCPROCESS

}
