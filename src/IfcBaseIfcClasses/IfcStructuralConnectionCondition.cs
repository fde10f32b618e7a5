/*
 * Supplies the Name label of connection conditions, read from and written to the generic attribute
 * map as a string.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public abstract class IfcStructuralConnectionCondition : Instance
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

		protected IfcStructuralConnectionCondition()
		{
		}
	}
}
