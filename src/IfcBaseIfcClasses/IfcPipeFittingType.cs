/*
 * Uses the same parsing as the optional fitting type, but the result is required. A value that is
 * neither a defined member name nor a boxed enum reads as BEND.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPipeFittingType : IfcFlowFittingType
	{
		public IfcPipeFittingTypeEnum PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPipeFittingTypeEnum), value))))
				{
					return ((IfcPipeFittingTypeEnum)(Enum.Parse(typeof(IfcPipeFittingTypeEnum), ((string)(value)))));
				}
				if ((value is IfcPipeFittingTypeEnum))
				{
					return ((IfcPipeFittingTypeEnum)(value));
				}
				return IfcPipeFittingTypeEnum.BEND;
			}
			set
			{
				this.SetAttribute<IfcPipeFittingTypeEnum>("PredefinedType", value);
			}
		}
	}
}
