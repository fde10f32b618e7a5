using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_ZOOM_FULL of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_ZOOM_FULL : VO.ResourceID
{
	public Resource_IDT_ZOOM_FULL(params __Usual[] args)
		: base("IDT_ZOOM_FULL", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
