using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_BLUE_ARROW_RIGHT of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_BLUE_ARROW_RIGHT : VO.ResourceID
{
	public Resource_IDT_BLUE_ARROW_RIGHT(params __Usual[] args)
		: base("IDT_BLUE_ARROW_RIGHT", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
