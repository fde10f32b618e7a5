using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_HOUR_GLASS of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_HOUR_GLASS : VO.ResourceID
{
	public Resource_IDT_HOUR_GLASS(params __Usual[] args)
		: base("IDT_HOUR_GLASS", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
