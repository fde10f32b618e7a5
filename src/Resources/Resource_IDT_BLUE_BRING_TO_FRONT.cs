using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_BLUE_BRING_TO_FRONT of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_BLUE_BRING_TO_FRONT : VO.ResourceID
{
	public Resource_IDT_BLUE_BRING_TO_FRONT(params __Usual[] args)
		: base("IDT_BLUE_BRING_TO_FRONT", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
