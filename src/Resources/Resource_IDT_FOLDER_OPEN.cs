using System.Runtime.InteropServices;
using XSharp;

/// <summary>
/// The VO icon resource IDT_FOLDER_OPEN of this resource module. The art itself is not part of the sources, so
/// the icon made from it is blank.
/// </summary>
public class Resource_IDT_FOLDER_OPEN : VO.ResourceID
{
	public Resource_IDT_FOLDER_OPEN(params __Usual[] args)
		: base("IDT_FOLDER_OPEN", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module))
	{
	}
}
