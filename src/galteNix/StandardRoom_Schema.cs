using XSharp;

/// <summary>The properties of a standard room an Excel import identifies it by, as symbols.</summary>
public static class StandardRoom_Schema
{
	public static readonly __Symbol Code = new __Symbol("CODE");
	public static readonly __Symbol Name = new __Symbol("NAME");
}
