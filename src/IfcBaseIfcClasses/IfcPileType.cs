/*
 * Exposes the pile-type enumeration as a required value. The getter parses a stored name or
 * unboxes a stored enum, and otherwise falls back to BORED.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPileType : IfcDeepFoundationType
	{
		public IfcPileTypeEnum PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPileTypeEnum), value))))
				{
					return ((IfcPileTypeEnum)(Enum.Parse(typeof(IfcPileTypeEnum), ((string)(value)))));
				}
				if ((value is IfcPileTypeEnum))
				{
					return ((IfcPileTypeEnum)(value));
				}
				// An empty string, an unmatched name or a null value all read as BORED, just like
				// a real BORED.
				return IfcPileTypeEnum.BORED;
			}
			set
			{
				this.SetAttribute<IfcPileTypeEnum>("PredefinedType", value);
			}
		}
	}
}
