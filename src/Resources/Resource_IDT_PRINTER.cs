using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_PRINTER of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_PRINTER : VO.ResourceID
{
	public Resource_IDT_PRINTER(params __Usual[] args)
		: base("IDT_PRINTER", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
