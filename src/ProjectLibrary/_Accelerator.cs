using XSharp;

/// <summary>
/// _Accelerator(nKey): the accelerator table a window sets in EnableAccelerators, naming the key it
/// takes for itself (DynamicTabWindow gives 9, Tab, so Tab stays out of its tab dialog). The VO
/// stand-in routes no keys, so the table only holds the key.
/// </summary>
public class _Accelerator
{
	protected int nKey;

	public _Accelerator(int nKey)
	{
		this.nKey = nKey;
	}
}
