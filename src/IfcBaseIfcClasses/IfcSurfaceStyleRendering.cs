/*
 * Extends shading with rendering colours and a reflectance method, all held in the generic
 * attribute store. The six colour and highlight properties pass values through as plain objects
 * with no conversion or type check. ReflectanceMethod accepts either a stored member name or an
 * enum value.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSurfaceStyleRendering : IfcSurfaceStyleShading
	{
		/// <summary>
		/// Whatever object was stored is returned unchanged, so callers must test its runtime type
		/// themselves.
		/// </summary>
		public  object DiffuseColour
		{
			get
			{
				return Attributes["DiffuseColour"];
			}
			set
			{
				SetAttribute("DiffuseColour", value);
			}
		}
		public  object TransmissionColour
		{
			get
			{
				return Attributes["TransmissionColour"];
			}
			set
			{
				SetAttribute("TransmissionColour", value);
			}
		}
		public  object DiffuseTransmissionColour
		{
			get
			{
				return Attributes["DiffuseTransmissionColour"];
			}
			set
			{
				SetAttribute("DiffuseTransmissionColour", value);
			}
		}
		public  object ReflectionColour
		{
			get
			{
				return Attributes["ReflectionColour"];
			}
			set
			{
				SetAttribute("ReflectionColour", value);
			}
		}
		public  object SpecularColour
		{
			get
			{
				return Attributes["SpecularColour"];
			}
			set
			{
				SetAttribute("SpecularColour", value);
			}
		}
		public  object SpecularHighlight
		{
			get
			{
				return Attributes["SpecularHighlight"];
			}
			set
			{
				SetAttribute("SpecularHighlight", value);
			}
		}
		public  IfcReflectanceMethodEnum ReflectanceMethod
		{
			get
			{
				object val = Attributes["ReflectanceMethod"];
				// Unrecognised names, null and other types all yield BLINN, so a missing value
				// cannot be told apart from a stored BLINN.
				if (val is System.String && !string.IsNullOrEmpty((string)val) && System.Enum.IsDefined(typeof(IfcReflectanceMethodEnum), val))
					return (IfcReflectanceMethodEnum)System.Enum.Parse(typeof(IfcReflectanceMethodEnum), (string)val);
				else if (val is IfcReflectanceMethodEnum)
					return (IfcReflectanceMethodEnum)val;
				else
					return IfcReflectanceMethodEnum.BLINN;
			}
			set
			{
				SetAttribute("ReflectanceMethod", value);
			}
		}
	}
}
