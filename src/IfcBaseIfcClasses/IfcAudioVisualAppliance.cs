using System;
using System.Linq;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAudioVisualAppliance : IfcFlowTerminal {
		/// <summary>
		/// Identifies the predefined types of an audio-visual appliance from which the type required may be set.
		/// </summary>
		public IfcAudioVisualApplianceTypeEnum? PredefinedType {
			// A string must be non-empty and exactly match a defined enum name; anything else that
			// is not already the enum type yields null.
			get { object v = Attributes["PredefinedType"]; if (v is string && !String.IsNullOrEmpty((string)v) && Enum.IsDefined(typeof(IfcAudioVisualApplianceTypeEnum), v)) return (IfcAudioVisualApplianceTypeEnum)Enum.Parse(typeof(IfcAudioVisualApplianceTypeEnum), (string)v); if (v is IfcAudioVisualApplianceTypeEnum) return (IfcAudioVisualApplianceTypeEnum)v; return null; }
			set { SetAttribute("PredefinedType", value); }
		}
	}

}
