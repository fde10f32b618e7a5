/*
 * Exposes the plate-type enumeration as a required value, parsing a matching member name or
 * unboxing a stored enum. Otherwise the getter returns BASE_PLATE, so a null type and a real
 * BASE_PLATE read alike.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPlateType : IfcBuiltElementType
	{
		public IfcPlateTypeEnum PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPlateTypeEnum), value))))
				{
					return ((IfcPlateTypeEnum)(Enum.Parse(typeof(IfcPlateTypeEnum), ((string)(value)))));
				}
				if ((value is IfcPlateTypeEnum))
				{
					return ((IfcPlateTypeEnum)(value));
				}
				return IfcPlateTypeEnum.BASE_PLATE;
			}
			set
			{
				this.SetAttribute<IfcPlateTypeEnum>("PredefinedType", value);
			}
		}
	}
}
