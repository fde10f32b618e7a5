using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_FLAG of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_FLAG : VO.ResourceID
{
	public Resource_IDT_FLAG(params __Usual[] args)
		: base("IDT_FLAG", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
