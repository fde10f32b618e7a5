namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Long form of the IFC defined entity IfcPreDefinedItem.
	/// </summary>
	public abstract class IfcPreDefinedItem : IfcPresentationItem
	{

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPreDefinedItem.Name.
		/// </summary>
		public IfcLabel Name {
			// Name is held in Attributes as a string, and a null attribute stays null through the
			// cast.
			get { return (IfcLabel)(string)(Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}
		
	}
	// IFCPREDEFINEDITEM

}
