using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_SPLIT_BUTTON_ARROW_DOWN of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_SPLIT_BUTTON_ARROW_DOWN : VO.ResourceID
{
	public Resource_IDT_SPLIT_BUTTON_ARROW_DOWN(params __Usual[] args)
		: base("IDT_SPLIT_BUTTON_ARROW_DOWN", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
