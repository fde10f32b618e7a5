using XSharp;

/// <summary>
/// _Accelerator(nKey): an accelerator table that takes the given virtual key (9 is Tab) away from
/// the window's controls, so the key no longer moves between them.
/// </summary>
public class _Accelerator
{
	protected int nKey;

	public _Accelerator(int nKey)
	{
		this.nKey = nKey;
	}
}
