/*
 * Gives every distribution element the read-only inverse set HasPorts. LoadValues resolves it from
 * an id column of a data row, and the getter re-resolves the cached aggregate through ObjectStore.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;

namespace Ifc.Base.IfcClasses {
	/* 
	EXPRESS Specification:
	ENTITY IfcDistributionElement
	 SUBTYPE OF (IfcElement);
	  HasPorts : SET [0:?] OF IfcRelConnectsPortToElement FOR RelatingElement;
	END_ENTITY;
	*/	

	public class IfcDistributionElement : IfcElement  {
		Aggregate<IfcRelConnectsPortToElement> invAggHasPorts = null;
		public Aggregate<IfcRelConnectsPortToElement> HasPorts {
			get {
				EnsureLoaded();
				return invAggHasPorts == null ? null : ObjectStore.Get<Aggregate<IfcRelConnectsPortToElement>>(invAggHasPorts);
			}
		}
		override protected void LoadValues(DataRow row)  {
			// The base class loads from the same row first, so inherited fields are ready before
			// HasPorts is filled.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? invID;

			invID = null; if (columns.Contains("HasPorts")) invID = row.Field<long?>("HasPorts");
			if (invID != null)
				invAggHasPorts = ObjectStore.Get<Aggregate<IfcRelConnectsPortToElement>>(invID.Value);
		}
	}
	
}
