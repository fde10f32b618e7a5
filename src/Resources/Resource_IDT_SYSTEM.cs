using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_SYSTEM of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_SYSTEM : VO.ResourceID
{
	public Resource_IDT_SYSTEM(params __Usual[] args)
		: base("IDT_SYSTEM", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
