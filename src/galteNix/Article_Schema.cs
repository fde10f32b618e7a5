using XSharp;

/// <summary>The properties of an article an Excel import identifies it by, as symbols.</summary>
public static class Article_Schema
{
	public static readonly __Symbol ArticleNumber = new __Symbol("ARTICLENUMBER");
	public static readonly __Symbol Name = new __Symbol("NAME");
	public static readonly __Symbol BimID = new __Symbol("BIMID");
}
