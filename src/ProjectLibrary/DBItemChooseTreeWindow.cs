using Torvoza.Galtenix.Classes;

/// <summary>
/// The level tree of the item chooser (DBItemChooseDialog): the user picks whole levels or the
/// selected level item from it.
/// </summary>
public class DBItemChooseTreeWindow : LevelItemTreeWindow
{
	public DBItemChooseTreeWindow(object oOwner, Project oProject)
		: base(oOwner, oProject)
	{
	}
}
