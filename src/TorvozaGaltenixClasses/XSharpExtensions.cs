using System;
using Torvoza.Galtenix.Library;
using XSharp;
using RT = XSharp.RT.Functions;
using Lib = Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// The X# runtime and Library_XSharp functions in the method-call form the Vulcan-style classes
	/// of this namespace use (aParams.AAdd(x), uValue.FromDBToString(), q.Skip(), ...): each calls the
	/// function of the same name.
	/// </summary>
	public static class XSharpExtensions
	{
		public static string FromDBToString(this __Usual uValue) => Lib.FromDBToString(uValue);
		public static int FromDBToInt(this __Usual uValue) => Lib.FromDBToInt(uValue);
		public static __Float FromDBToFloat(this __Usual uValue) => Lib.FromDBToFloat(uValue);
		public static bool FromDBToLogic(this __Usual uValue) => Lib.FromDBToLogic(uValue);

		public static string AsString(this __Usual uValue) => RT.AsString(uValue);
		public static string AsString(this int nValue) => RT.AsString(nValue);
		public static bool IsEmpty(this object oValue) => RT.Empty(oValue);
		public static bool IsEmpty(this string cValue) => RT.Empty(cValue);
		public static bool Empty(this __Array aValue) => RT.Empty(aValue);
		public static string AllTrim(this string cValue) => XSharp.Core.Functions.AllTrim(cValue);

		public static __Usual AAdd(this __Array aArray, __Usual uValue) => RT.AAdd(aArray, uValue);
		public static __Usual AAdd(this __Array aArray, object oValue) => RT.AAdd(aArray, oValue);
		public static uint ALen(this __Array aArray) => RT.ALen(aArray);
		public static __Array ADel(this __Array aArray, uint nPosition) => RT.ADel(aArray, nPosition);
		public static __Array ASize(this __Array aArray, uint nLength) => RT.ASize(aArray, nLength);
		public static __Array ArrayMerge(this __Array aArray, __Array aOther) => Lib.ArrayMerge(aArray, aOther);

		/// <summary>The 1-based position of the first element the condition holds for; 0 for none.</summary>
		public static uint AScanExact(this __Array aArray, Func<__Usual, bool> condition)
		{
			for (int i = 0; i < RT.ALen(aArray); i++)
			{
				if (condition(aArray[i]))
				{
					return (uint)(i + 1);
				}
			}
			return 0;
		}

		public static __Array AEval(this __Array aArray, Action<__Usual> action)
		{
			for (int i = 0; i < RT.ALen(aArray); i++)
			{
				action(aArray[i]);
			}
			return aArray;
		}

		/// <summary>Sorts by a condition on the elements' objects that is true when the first goes first.</summary>
		public static __Array ASort(this __Array aArray, object start, object count, Func<dynamic, dynamic, bool> order)
		{
			return RT.ASort(aArray, __Usual._NIL, __Usual._NIL, (x, y) => order(__Usual.ToObject(x), __Usual.ToObject(y)));
		}

		public static string FormatDateTimeString(this DateTime dValue) => Lib.FormatDateTimeString(dValue);
		public static string StringMerge(this string cText, params __Usual[] uArgs) => Lib.StringMerge(cText, uArgs);
		public static string AppendTextWithComma(this string cText, string cAppend) => Lib.AppendTextWithComma(cText, cAppend);

		/// <summary>Moves to the next row (X# Skip() with its default of one row).</summary>
		public static void Skip(this QueryLegacyResult oQuery) => oQuery.Skip(1);
	}
}
