using XSharp;

/// <summary>The properties of an occurrence (a room's or standard room's article) an Excel import assigns, as symbols.</summary>
public static class Occurrence_Schema
{
	public static readonly __Symbol ID = new __Symbol("ID");
	public static readonly __Symbol Quantity = new __Symbol("QUANTITY");
	public static readonly __Symbol Priority = new __Symbol("PRIORITY");
	public static readonly __Symbol Owner = new __Symbol("OWNER");
	public static readonly __Symbol Comment = new __Symbol("COMMENT");
	public static readonly __Symbol EquipmentListCategoryID = new __Symbol("EQUIPMENTLISTCATEGORYID");
}
