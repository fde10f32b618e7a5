using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_CHECKD of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_CHECKD : VO.ResourceID
{
	public Resource_IDT_CHECKD(params __Usual[] args)
		: base("IDT_CHECKD", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
