using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAudioVisualApplianceType : IfcFlowTerminalType {
		/// <summary>
		/// Identifies the predefined types of an audio-visual appliance from which the type required may be set.
		/// </summary>
		public IfcAudioVisualApplianceTypeEnum PredefinedType {
			// Unlike the occurrence class, an unreadable or missing value falls back to AMPLIFIER
			// rather than null, so this getter never returns null.
			get { object v = Attributes["PredefinedType"]; if (v is string && !String.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcAudioVisualApplianceTypeEnum), v)) return (IfcAudioVisualApplianceTypeEnum)Enum.Parse(typeof(IfcAudioVisualApplianceTypeEnum), (string)v); if (v is IfcAudioVisualApplianceTypeEnum) return (IfcAudioVisualApplianceTypeEnum)v; return IfcAudioVisualApplianceTypeEnum.AMPLIFIER; }
			set { SetAttribute("PredefinedType", value); }
		}
	}

}
