namespace Ifc.Base.IfcClasses
{
	public abstract class IfcPresentationStyle : Instance
	{

		/// <summary>
		/// Primitive type IfcLabel that represents IfcPresentationStyle.Name.
		/// </summary>
		public IfcLabel Name {
			// The getter casts the raw attribute to string before converting it to IfcLabel.
			get { return (IfcLabel)(string)(Attributes["Name"]); }
			set { SetAttribute("Name", (string)value); }
		}
		
	}
	// IFCPRESENTATIONSTYLE

}
