using System;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcRailing
	/// </summary>
	public class IfcRailing : IfcBuiltElement
	{
		#region Accessors

		/// <summary>
		/// Identifies the predefined types of a railing element from which the type required may be set.
		/// </summary>
		/// <remarks>
		/// From IFC release 4 onwards, this attribute has been moved up from RailingTypeEnum to RailingEnum, as all instances of railing type shall assign their Enumeration value to the instance of a IfcRailingType.
		/// </remarks>
		public IfcRailingTypeEnum? PredefinedType
		{
			get
			{
				// Stored either as a name string or as a boxed enum.
				object val = this.Attributes["PredefinedType"];
				// Only exact, case-sensitive names parse; other strings give null without
				// throwing.
				if (val is string && !string.IsNullOrEmpty((string)val) && Enum.IsDefined(typeof(IfcRailingTypeEnum), val))
					return (IfcRailingTypeEnum)Enum.Parse(typeof(IfcRailingTypeEnum),(string)val);
				else if (val is IfcRailingTypeEnum)
					return (IfcRailingTypeEnum)val;
				// Null means unset, empty or unknown.
				return null;
			}
			set
			{
				this.SetAttribute<IfcRailingTypeEnum?>("PredefinedType", value);
			}
		}

		#endregion
	}
}
