using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_ARROW_DOWN_BLUE of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_ARROW_DOWN_BLUE : VO.ResourceID
{
	public Resource_IDT_ARROW_DOWN_BLUE(params __Usual[] args)
		: base("IDT_ARROW_DOWN_BLUE", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
