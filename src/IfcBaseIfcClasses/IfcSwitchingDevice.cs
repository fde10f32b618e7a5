/*
 * Switching device whose optional PredefinedType is read from the attribute store as either a
 * member name or an enum value.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSwitchingDevice : IfcFlowController
	{
		public  IfcSwitchingDeviceTypeEnum? PredefinedType
		{
			get
			{
				object val = Attributes["PredefinedType"];
				// Null, an empty or unknown name, and any other type all give null rather than a
				// default member.
				if (val is System.String && !string.IsNullOrEmpty((string)val) && System.Enum.IsDefined(typeof(IfcSwitchingDeviceTypeEnum), val))
					return (IfcSwitchingDeviceTypeEnum?)System.Enum.Parse(typeof(IfcSwitchingDeviceTypeEnum), (string)val);
				else if (val is IfcSwitchingDeviceTypeEnum)
					return (IfcSwitchingDeviceTypeEnum?)val;
				else
					return null;
			}
			set
			{
				SetAttribute("PredefinedType", value);
			}
		}
	}
}
