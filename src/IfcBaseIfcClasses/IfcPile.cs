/*
 * Exposes two optional enumerations read from the Attributes dictionary. Each getter accepts a
 * stored member name or a boxed enum value and returns null for anything else.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPile : IfcDeepFoundation
	{
		public Nullable<IfcPileTypeEnum> PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				// Enum.IsDefined with a string compares against member names case-sensitively. So
				// "BORED" parses, but "bored" or a numeric string such as "1" falls through to
				// null.
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPileTypeEnum), value))))
				{
					return new Nullable<IfcPileTypeEnum>(((IfcPileTypeEnum)(Enum.Parse(typeof(IfcPileTypeEnum), ((string)(value))))));
				}
				if ((value is IfcPileTypeEnum))
				{
					return new Nullable<IfcPileTypeEnum>(((IfcPileTypeEnum)(value)));
				}
				return null;
			}
			set
			{
				// Stored as a nullable enum, so assigning null stores null, and the getter returns
				// null for it.
				this.SetAttribute<Nullable<IfcPileTypeEnum>>("PredefinedType", value);
			}
		}
		
		public Nullable<IfcPileConstructionEnum> ConstructionType
		{
			get
			{
				object value = this.Attributes["ConstructionType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPileConstructionEnum), value))))
				{
					return new Nullable<IfcPileConstructionEnum>(((IfcPileConstructionEnum)(Enum.Parse(typeof(IfcPileConstructionEnum), ((string)(value))))));
				}
				if ((value is IfcPileConstructionEnum))
				{
					return new Nullable<IfcPileConstructionEnum>(((IfcPileConstructionEnum)(value)));
				}
				return null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcPileConstructionEnum>>("ConstructionType", value);
			}
		}
	}
}
