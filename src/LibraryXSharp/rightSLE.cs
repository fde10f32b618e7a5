using VO;

/// <summary>
/// The right-aligned single-line edit (numbers and amounts), base of _DialogRightSLE and 013's
/// _RightSLE.
/// </summary>
public class rightSLE : SingleLineEdit
{
	private const int ES_RIGHT = 0x0002;

	/// <summary>Enter was pressed in the edit; subclasses act on it (the base leaves it unhandled: 0).</summary>
	public virtual int ProcessEnter(params XSharp.__Usual[] _)
	{
		return 0;
	}

	public rightSLE()
	{
	}

	public rightSLE(object oOwner, object nId, object oPoint = null, object oDimension = null, object kStyle = null)
		: base(oOwner, nId, oPoint, oDimension, kStyle)
	{
		SetStyle(ES_RIGHT);
	}
}
