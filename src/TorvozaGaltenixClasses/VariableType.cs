namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// How a list column reaches its value: through the item's access named by the column
	/// (Access), or from an extra select of the list query (Extra).
	/// </summary>
	public enum VariableType
	{
		Access = 0,
		Extra = 3
	}
}
