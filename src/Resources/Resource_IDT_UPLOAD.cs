using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_UPLOAD of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_UPLOAD : VO.ResourceID
{
	public Resource_IDT_UPLOAD(params __Usual[] args)
		: base("IDT_UPLOAD", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
