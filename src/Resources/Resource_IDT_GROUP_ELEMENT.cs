using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_GROUP_ELEMENT of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_GROUP_ELEMENT : VO.ResourceID
{
	public Resource_IDT_GROUP_ELEMENT(params __Usual[] args)
		: base("IDT_GROUP_ELEMENT", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
