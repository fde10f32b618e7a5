namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Adds nothing to the shared light-source values.
	/// </summary>
	public class IfcLightSourceAmbient : IfcLightSource
	{
	}
}
