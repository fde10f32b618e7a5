namespace galteNix
{
	/// <summary>
	/// The kinds of context menu a window builds, passed as the menu's permission level: a list's
	/// menu is offered at level 1, as the other list windows pass it.
	/// </summary>
	public enum iMenuType
	{
		List = 1
	}
}
