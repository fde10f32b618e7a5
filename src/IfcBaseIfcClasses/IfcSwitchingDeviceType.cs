/*
 * Switching device type whose PredefinedType is read from the attribute store as either a member
 * name or an enum value.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSwitchingDeviceType : IfcFlowControllerType
	{
		public  IfcSwitchingDeviceTypeEnum PredefinedType
		{
			get
			{
				object val = Attributes["PredefinedType"];
				// The result is not nullable, so null, unknown names and other types all return
				// CONTACTOR.
				if (val is System.String && !string.IsNullOrEmpty((string)val) && System.Enum.IsDefined(typeof(IfcSwitchingDeviceTypeEnum), val))
					return (IfcSwitchingDeviceTypeEnum)System.Enum.Parse(typeof(IfcSwitchingDeviceTypeEnum), (string)val);
				else if (val is IfcSwitchingDeviceTypeEnum)
					return (IfcSwitchingDeviceTypeEnum)val;
				else
					return IfcSwitchingDeviceTypeEnum.CONTACTOR;
			}
			set
			{
				SetAttribute("PredefinedType", value);
			}
		}
	}
}
