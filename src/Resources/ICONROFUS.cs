using System.Runtime.InteropServices;

/// <summary>
/// The program's window icon (VO icon resource ICONROFUS). The art itself is not part of the
/// sources, so the icon is blank.
/// </summary>
public class ICONROFUS : VO.Icon
{
	public ICONROFUS()
		: base(new VO.ResourceID("ICONROFUS", Marshal.GetHINSTANCE(typeof(Resources.Functions).Module)))
	{
	}
}
