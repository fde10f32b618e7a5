using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPresentationLayerAssignment.
	/// </summary>
	public class IfcPresentationLayerAssignment : Instance
	{

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPresentationLayerAssignment.Name.
		/// </summary>
		public IfcLabel Name {
			// These primitive attributes are read straight from Attributes and need no
			// EnsureLoaded call.
			get { return (IfcLabel)(string)(Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcText that represents IfcPresentationLayerAssignment.Description.
		/// </summary>
		public IfcText Description {
			get { return (IfcText)(string)(Attributes["Description"]); }
			set { SetAttribute("Description", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcIdentifier that represents IfcPresentationLayerAssignment.Identifier.
		/// </summary>
		public IfcIdentifier Identifier {
			get { return (IfcIdentifier)(string)(Attributes["Identifier"]); }
			set { SetAttribute("Identifier", (string)value); }
		}
		

		private Aggregate<IfcLayeredItem> aggAssignedItems;

		/// <summary>
		/// IfcPresentationLayerAssignment.AssignedItems
		/// </summary>
		public Aggregate<IfcLayeredItem> AssignedItems {
			// EnsureLoaded runs first so that aggAssignedItems is filled from the row before the
			// null test.
			get {
				EnsureLoaded();
				if (aggAssignedItems == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcLayeredItem>>(aggAssignedItems);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcLayeredItem>(this, "AssignedItems", value);
				aggAssignedItems = value;
			}
		}
		
		protected override void LoadValues(DataRow row) {
			// A missing or null AssignedItems column leaves the field null, and AssignedItems then
			// returns null.
			var cols = row.Table.Columns; long? aggIdAssignedItems=null; if (cols.Contains("AssignedItems")) { aggIdAssignedItems = row.Field<long?>("AssignedItems"); } 
			if (aggIdAssignedItems !=null) { aggAssignedItems = ObjectStore.Get<Aggregate<IfcLayeredItem>>((long)aggIdAssignedItems, false, null); }

		}
	}
	// IFCPRESENTATIONLAYERASSIGNMENT

}
