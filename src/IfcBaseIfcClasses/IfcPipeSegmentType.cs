/*
 * Returns the segment-type enumeration as a required value. It parses a defined member name or
 * unboxes a stored enum, and falls back to CULVERT for an empty, null or unmatched value.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	
	public partial class IfcPipeSegmentType : IfcFlowSegmentType
	{
		public IfcPipeSegmentTypeEnum PredefinedType
		{
			get
			{
				object value = this.Attributes["PredefinedType"];
				if (((value is string) 
							&& (!String.IsNullOrEmpty(((string)(value))) 
							&& Enum.IsDefined(typeof(IfcPipeSegmentTypeEnum), value))))
				{
					return ((IfcPipeSegmentTypeEnum)(Enum.Parse(typeof(IfcPipeSegmentTypeEnum), ((string)(value)))));
				}
				if ((value is IfcPipeSegmentTypeEnum))
				{
					return ((IfcPipeSegmentTypeEnum)(value));
				}
				return IfcPipeSegmentTypeEnum.CULVERT;
			}
			set
			{
				this.SetAttribute<IfcPipeSegmentTypeEnum>("PredefinedType", value);
			}
		}
	}
}
