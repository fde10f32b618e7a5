using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPostalAddress.
	/// </summary>
	public class IfcPostalAddress : IfcAddress
	{

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPostalAddress.InternalLocation.
		/// </summary>
		public IfcLabel InternalLocation {
			// The getter casts the raw attribute to string, so a null attribute is passed to the
			// IfcLabel conversion as null.
			get { return (IfcLabel)(string)(Attributes["InternalLocation"]); }
			// Passing the value as a string keeps the stored attribute a plain string, which
			// matches what the getter casts back.
			set { SetAttribute("InternalLocation", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPostalAddress.PostalBox.
		/// </summary>
		public IfcLabel PostalBox {
			get { return (IfcLabel)(string)(Attributes["PostalBox"]); }
			set { SetAttribute("PostalBox", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPostalAddress.Town.
		/// </summary>
		public IfcLabel Town {
			get { return (IfcLabel)(string)(Attributes["Town"]); }
			set { SetAttribute("Town", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPostalAddress.Region.
		/// </summary>
		public IfcLabel Region {
			get { return (IfcLabel)(string)(Attributes["Region"]); }
			set { SetAttribute("Region", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPostalAddress.PostalCode.
		/// </summary>
		public IfcLabel PostalCode {
			get { return (IfcLabel)(string)(Attributes["PostalCode"]); }
			set { SetAttribute("PostalCode", (string)value); }
		}
		

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPostalAddress.Country.
		/// </summary>
		public IfcLabel Country {
			get { return (IfcLabel)(string)(Attributes["Country"]); }
			set { SetAttribute("Country", (string)value); }
		}
		

		private Aggregate<IfcLabel> aggAddressLines;

		/// <summary>
		/// IfcPostalAddress.AddressLines
		/// </summary>
		public Aggregate<IfcLabel> AddressLines {
			// EnsureLoaded must run before aggAddressLines is checked, or the lines would read as
			// null before loading.
			get {
				EnsureLoaded();
				if (aggAddressLines == null)
					return null;
				return ObjectStore.Get<Aggregate<IfcLabel>>(aggAddressLines);
			}
			set {
				ObjectStore.SetAggregateAttribute<IfcLabel>(this, "AddressLines", value);
				aggAddressLines = value;
			}
		}
		
		protected override void LoadValues(DataRow row) {
			base.LoadValues(row);
						// Only a present, non-null AddressLines column sets the field. Otherwise
						// AddressLines returns null.
						var cols = row.Table.Columns; long? aggIdAddressLines=null; if (cols.Contains("AddressLines")) { aggIdAddressLines = row.Field<long?>("AddressLines"); } 
			if (aggIdAddressLines !=null) { aggAddressLines = ObjectStore.Get<Aggregate<IfcLabel>>((long)aggIdAddressLines, false, null); }

		}
	}
	// IFCPOSTALADDRESS

}
