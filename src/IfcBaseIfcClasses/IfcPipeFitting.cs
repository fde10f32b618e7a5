/*
 * Exposes an optional fitting-type enumeration from the Attributes dictionary. A stored member
 * name is parsed and a boxed enum value is unboxed; anything else, including null or an empty
 * string, reads as null.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPipeFitting : IfcFlowFitting
	{
		public Nullable<IfcPipeFittingTypeEnum> PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPipeFittingTypeEnum), value))))
				{
					return new Nullable<IfcPipeFittingTypeEnum>(((IfcPipeFittingTypeEnum)(Enum.Parse(typeof(IfcPipeFittingTypeEnum), ((string)(value))))));
				}
				if ((value is IfcPipeFittingTypeEnum))
				{
					return new Nullable<IfcPipeFittingTypeEnum>(((IfcPipeFittingTypeEnum)(value)));
				}
				return null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcPipeFittingTypeEnum>>("PredefinedType", value);
			}
		}
	}
}
