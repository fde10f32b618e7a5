/*
 * Reads an optional segment-type enumeration from the Attributes dictionary, accepting either a
 * member name as a string or a boxed enum value.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPipeSegment : IfcFlowSegment
	{
		public Nullable<IfcPipeSegmentTypeEnum> PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				// Name matching is case-sensitive, and every value that fails both tests, null
				// included, yields null.
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPipeSegmentTypeEnum), value))))
				{
					return new Nullable<IfcPipeSegmentTypeEnum>(((IfcPipeSegmentTypeEnum)(Enum.Parse(typeof(IfcPipeSegmentTypeEnum), ((string)(value))))));
				}
				if ((value is IfcPipeSegmentTypeEnum))
				{
					return new Nullable<IfcPipeSegmentTypeEnum>(((IfcPipeSegmentTypeEnum)(value)));
				}
				return null;
			}
			set
			{
				this.SetAttribute<Nullable<IfcPipeSegmentTypeEnum>>("PredefinedType", value);
			}
		}
	}
}
