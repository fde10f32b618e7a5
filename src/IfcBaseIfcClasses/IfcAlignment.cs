using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The positioning structure that defines the geometric reference for road, rail or other alignments consisting of a 3D horizontal and vertical alignment and (in case of rail alignment) a cant.
	/// </summary>
	public class IfcAlignment : IfcLinearPositioningElement
	{
		/// <summary>
		/// The nullable result is null for an absent, empty or unrecognised value. Only exact
		/// member names or a boxed enum are read.
		/// </summary>
		public IfcAlignmentTypeEnum? PredefinedType
		{
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Enum.IsDefined with a string is a case-sensitive name lookup, so numeric strings
				// fall through to null.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAlignmentTypeEnum), temp))
				{
					return (IfcAlignmentTypeEnum)Enum.Parse(typeof(IfcAlignmentTypeEnum), str);
				}
				if(temp is IfcAlignmentTypeEnum)
				{
					return (IfcAlignmentTypeEnum)temp;
				}
				return null;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
