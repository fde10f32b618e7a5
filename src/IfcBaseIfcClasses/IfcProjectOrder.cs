/*
 * Project order control with an optional predefined type plus Status and LongDescription text
 * attributes, all stored in the attribute dictionary.
 */
using System;

namespace Ifc.Base.IfcClasses {
	public class IfcProjectOrder : IfcControl // ENTITY
	{
		public IfcProjectOrderTypeEnum? PredefinedType
		{
			get
			{
				object value = Attributes["PredefinedType"];
				if (value is string && !string.IsNullOrEmpty((string)value) && Enum.IsDefined(typeof(IfcProjectOrderTypeEnum), value))
					return (IfcProjectOrderTypeEnum)Enum.Parse(typeof(IfcProjectOrderTypeEnum), (string)value);
				if (value is IfcProjectOrderTypeEnum)
					return (IfcProjectOrderTypeEnum)value;
				// Unlike ProfileType there is no default here: an unmatched name, an empty string
				// or any other value gives null.
				return null;
			}
			set => SetAttribute("PredefinedType", value);
		}

		public IfcLabel Status
		{
			get => (IfcLabel)(string)Attributes["Status"];
			set => SetAttribute("Status", (System.String)value);
		}

		public IfcText LongDescription
		{
			get => (IfcText)(string)Attributes["LongDescription"];
			set => SetAttribute("LongDescription", (System.String)value);
		}
	}
}
