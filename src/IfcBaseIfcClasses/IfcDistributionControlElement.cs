/*
 * Adds the read-only inverse link AssignedToFlowElement to a distribution control element.
 * LoadValues takes its aggregate id from a data row, and each get resolves the cached aggregate
 * through ObjectStore.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionControlElement
	 SUBTYPE OF (IfcDistributionElement);
	  AssignedToFlowElement : SET [0:1] OF IfcRelFlowControlElements FOR RelatedControlElements;
	END_ENTITY;
	*/	

	public class IfcDistributionControlElement : IfcDistributionElement  {
		Aggregate<IfcRelFlowControlElements> invAggAssignedToFlowElement = null;
		public Aggregate<IfcRelFlowControlElements> AssignedToFlowElement {
			get {
				EnsureLoaded();
				// Returns null rather than an empty aggregate when no id was loaded. EnsureLoaded
				// runs first because only LoadValues fills the field.
				return invAggAssignedToFlowElement == null ? null : ObjectStore.Get<Aggregate<IfcRelFlowControlElements>>(invAggAssignedToFlowElement);
			}
		}
		override protected void LoadValues(DataRow row)  {
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? invID;

			// The table may lack the column, and Field<long?> turns a DBNull cell into null;
			// either case skips the lookup and leaves the field null.
			invID = null; if (columns.Contains("AssignedToFlowElement")) invID = row.Field<long?>("AssignedToFlowElement");
			if (invID != null)
				invAggAssignedToFlowElement = ObjectStore.Get<Aggregate<IfcRelFlowControlElements>>(invID.Value);
		}
	}
	
}
