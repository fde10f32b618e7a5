using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_COMPONENT of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_COMPONENT : VO.ResourceID
{
	public Resource_IDT_COMPONENT(params __Usual[] args)
		: base("IDT_COMPONENT", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
