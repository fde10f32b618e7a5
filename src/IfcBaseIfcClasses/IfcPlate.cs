/*
 * Exposes an optional plate-type enumeration. A stored string is parsed only if it exactly matches
 * a member name, a boxed enum value passes through, and any other value reads as null.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPlate : IfcBuiltElement
	{
		public Nullable<IfcPlateTypeEnum> PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPlateTypeEnum), value))))
				{
					return new Nullable<IfcPlateTypeEnum>(((IfcPlateTypeEnum)(Enum.Parse(typeof(IfcPlateTypeEnum), ((string)(value))))));
				}
				if ((value is IfcPlateTypeEnum))
				{
					return new Nullable<IfcPlateTypeEnum>(((IfcPlateTypeEnum)(value)));
				}
				return null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcPlateTypeEnum>>("PredefinedType", value);
			}
		}
	}
}
