/*
 * Adds the read-only inverse set HasControlElements to distribution flow elements. It is resolved
 * from a data-row id in LoadValues and handed back through ObjectStore.Get on each read.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionFlowElement
	 SUBTYPE OF (IfcDistributionElement);
	  HasControlElements : SET [0:?] OF IfcRelFlowControlElements FOR RelatingFlowElement;
	END_ENTITY;
	*/	

	public class IfcDistributionFlowElement : IfcDistributionElement  {
		Aggregate<IfcRelFlowControlElements> invAggHasControlElements = null;
		public Aggregate<IfcRelFlowControlElements> HasControlElements {
			get {
				EnsureLoaded();
				// Null means no non-null id was found at load time, not an empty set.
				return invAggHasControlElements == null ? null : ObjectStore.Get<Aggregate<IfcRelFlowControlElements>>(invAggHasControlElements);
			}
		}
		override protected void LoadValues(DataRow row)  {
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? invID;

			// Resetting invID before the column check keeps a stale id from being reused when the
			// column is absent.
			invID = null; if (columns.Contains("HasControlElements")) invID = row.Field<long?>("HasControlElements");
			if (invID != null)
				invAggHasControlElements = ObjectStore.Get<Aggregate<IfcRelFlowControlElements>>(invID.Value);
		}
	}
	
}
