using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPresentationLayerWithStyle.
	/// </summary>
	public class IfcPresentationLayerWithStyle : IfcPresentationLayerAssignment
	{

		/// <summary>
		/// Primitive type IfcLogical that represents IfcPresentationLayerWithStyle.LayerOn.
		/// </summary>
		public IfcLogical LayerOn {
			// The LayerOn, LayerFrozen and LayerBlocked flags all pass through bool?, so null
			// reaches the IfcLogical conversion unchanged.
			get { return (IfcLogical)(bool?)(Attributes["LayerOn"]); }
			set { SetAttribute("LayerOn", (bool?)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLogical that represents IfcPresentationLayerWithStyle.LayerFrozen.
		/// </summary>
		public IfcLogical LayerFrozen {
			get { return (IfcLogical)(bool?)(Attributes["LayerFrozen"]); }
			set { SetAttribute("LayerFrozen", (bool?)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLogical that represents IfcPresentationLayerWithStyle.LayerBlocked.
		/// </summary>
		public IfcLogical LayerBlocked {
			get { return (IfcLogical)(bool?)(Attributes["LayerBlocked"]); }
			set { SetAttribute("LayerBlocked", (bool?)value); }
		}
		

		private Aggregate<IfcPresentationStyle> aggLayerStyles;

		/// <summary>
		/// IfcPresentationLayerWithStyle.LayerStyles
		/// </summary>
		public Aggregate<IfcPresentationStyle> LayerStyles {
			// EnsureLoaded comes first so that a null aggLayerStyles means the row held no value.
			get {
				EnsureLoaded();
				if (aggLayerStyles == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcPresentationStyle>>(aggLayerStyles);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcPresentationStyle>(this, "LayerStyles", value);
				aggLayerStyles = value;
			}
		}
		
		protected override void LoadValues(DataRow row) {
			// The base is loaded first, so AssignedItems is filled before LayerStyles.
			base.LoadValues(row);
						var cols = row.Table.Columns; long? aggIdLayerStyles=null; if (cols.Contains("LayerStyles")) { aggIdLayerStyles = row.Field<long?>("LayerStyles"); } 
			if (aggIdLayerStyles !=null) { aggLayerStyles = ObjectStore.Get<Aggregate<IfcPresentationStyle>>((long)aggIdLayerStyles, false, null); }

		}
	}
	// IFCPRESENTATIONLAYERWITHSTYLE

}
