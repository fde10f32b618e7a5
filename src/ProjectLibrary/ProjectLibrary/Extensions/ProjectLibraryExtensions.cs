using System.Collections.Generic;
using System.Linq;
using XSharp;
using RT = XSharp.RT.Functions;

namespace ProjectLibrary.Extensions
{
/// <summary>
/// The X# runtime functions in the method-call form the form-element classes of this library use
/// (aDisabledBy[0].PadL(2, "0"), oFieldCache.Empty(), nRow.AsString(), ...): each calls the
/// function of the same name, like Torvoza.Galtenix.Classes.XSharpExtensions for the classes of
/// that namespace. Only the files that call them import this namespace.
/// </summary>
public static class ProjectLibraryExtensions
{
	public static bool Empty(this object oValue) => RT.Empty(oValue);
	public static bool Empty(this __Usual uValue) => RT.Empty(uValue);
	public static string PadL(this __Usual uValue, int nLength, string cFill) => RT.PadL(uValue, (uint)nLength, cFill);
	public static string PadL(this string cValue, int nLength, string cFill) => RT.PadL(cValue, (uint)nLength, cFill);
	public static string AsString(this uint nValue) => RT.AsString(nValue);

	/// <summary>The elements of an object array that are of type T, as a list.</summary>
	public static List<T> ObjectArrayToList<T>(this object[] aValues) => aValues.Select(o => __Usual.ToObject(o)).OfType<T>().ToList();
}
}
