/// <summary>
/// The kinds of tender group, as TenderGroup.Type gives them: a tender group (code "T") and a
/// subitem, the sub-group (code "S").
/// </summary>
public static class TTenderType
{
	public const int Group = 2;
	public const int Subitem = 4;
}
