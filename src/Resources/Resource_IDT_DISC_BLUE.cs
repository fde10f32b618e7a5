using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_DISC_BLUE of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_DISC_BLUE : VO.ResourceID
{
	public Resource_IDT_DISC_BLUE(params __Usual[] args)
		: base("IDT_DISC_BLUE", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
