/*
 * Gives every structural load a Name label, held as a string in the generic attribute map.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcStructuralLoad : Instance
	{
		public IfcLabel Name
		{
			get
			{
				return (IfcLabel)(string)base.Attributes["Name"];
			}
			set
			{
				this.SetAttribute<string>("Name", (string)value);
			}
		}

		protected IfcStructuralLoad()
		{
		}
	}
}
