/*
 * Builds and runs a text search over a list of columns. The constructor fills the option list of
 * label and code pairs, and each code is the nCriteria value GetSearchQuery understands. GetSearch
 * appends OR-ed ILIKE conditions with ? placeholders to the caller's query text, adds the matching
 * pattern values to aParams in the same order, and runs the result as an SQLQuery. It returns null
 * when the search text is empty or the query fails.
 */
#pragma warning disable 1591
using XSharp;
using XSharp.Internal;
using System.Windows.Forms;
using VO;
using System.Runtime.InteropServices;

using Torvoza.Galtenix.Classes;

using XSharp.RDD.Support;
using XSharp.RDD.Enums;
using Desktop;
using XSharp.Core;
using Languages;
using Functions = XSharp.RT.Functions;

public class SearchManager
{
	public __Array aSearcOptions;
	
	public virtual __Array SearchOptionsArray
	{
		get
		{
			return aSearcOptions;
		}
	}

	[ClipperCallingConvention(new string[] { })]
		public SearchManager(params __Usual[] _) {
		// Each entry is {label, code}; codes 0 to 4 choose part of word, whole word, whole name,
		// starting with and ending with.
		aSearcOptions = new __Array(new __Usual[] {
			new __Array(new __Usual[] {Language.GetLang("LANG_PART_OF_WORD"), 0}),
			new __Array(new __Usual[] {Language.GetLang("LANG_WHOLE_WORD"), 1}),
			new __Array(new __Usual[] {Language.GetLang("LANG_WHOLE_NAME"), 2}),
			new __Array(new __Usual[] {Language.GetLang("LANG_STARTING_WITH"), 3}),
			new __Array(new __Usual[] {Language.GetLang("LANG_ENDING_WITH"), 4})});
	}
	
	public virtual SQLQuery GetSearch(string cQuery, int nCriteria, __Array aSearchAttributes, string cSearch, string cOrder, Project oProject, VO.Window oWin, __Array aParams)
	{
		// Values already in aParams stay ahead of the search patterns, so any ? in the caller's
		// cQuery must come before the appended conditions.
		if(aParams == null)
		{
			aParams = new __Array(new __Usual[0]);
		}
		
		cQuery = GetSearchQuery(cQuery, nCriteria, aSearchAttributes, cSearch, cOrder, oProject, oWin, aParams);
		
		// An empty query text means there was no search text; the user has already been told, and
		// no query runs.
		if(Functions.Empty(cQuery))
		{
			return null;
		}
		
		SQLQuery oRs = new SQLQuery(cQuery, aParams, false);
		// A failed query is closed and reported as null, the same as an empty search.
		if(!oRs.Success)
		{
			oRs.Close();
			return null;
		}
		
		return oRs;
	}
	
	private string GetSearchQuery(string cQuery, int nCriteria, __Array aSearchAttributes, string cSearch, string cOrder, Project oProject, VO.Window oWin, __Array aParams)
	{
		string cSearchAttribute = "";
		
		if(Functions.Empty(cSearch))
		{
			// Shows the message and returns "", which GetSearch treats as no search.
			Library_XSharp.Functions.InformationBox("", Language.GetLang("LANG_MUST_HAVE_SEARCH_CONDITION"), oWin);
			return "";
		}

		// Users may type * as a wildcard, e.g. "a*b" with part of word gives the pattern "%a%b%".
		cSearch = Functions.StrTran(cSearch, "*", "%");
							
		// The parentheses keep the OR-ed conditions one term, so text the caller ends with, such
		// as "... WHERE active AND ", applies to all of them.
		cQuery += "(";
		for(uint u = 1; u <= Functions.ALen(aSearchAttributes); u++)
		{
			cSearchAttribute = (string) aSearchAttributes[(int) u - 1];
			if(u > 1)
			{
				cQuery += " OR ";
			}
			
			// One placeholder per column, e.g. columns name and code, criterion 3 and text "ab"
			// give "(name ILIKE ? OR code ILIKE ? )" with params "ab%", "ab%".
			cQuery += cSearchAttribute + " ILIKE ? ";
			if(nCriteria == 0) // part of word
			{
				Functions.AAdd(aParams, "%" + cSearch + "%");
			}
			else if(nCriteria == 1) // whole word
			{
				// Whole word adds three more placeholders per column. Four patterns match the word
				// between spaces, at the end, at the start, or as the whole value.
				cQuery += " OR " + cSearchAttribute + " ILIKE ? OR " + cSearchAttribute + " ILIKE ? OR " + cSearchAttribute + " ILIKE ?";
				Functions.AAdd(aParams, "% " + cSearch + " %");
				Functions.AAdd(aParams, "% " + cSearch);
				Functions.AAdd(aParams, cSearch + " %");
				Functions.AAdd(aParams, cSearch);
			}
			else if(nCriteria == 2) // whole name
			{
				Functions.AAdd(aParams, cSearch);
			}
			else if(nCriteria == 3) // starting with 
			{
				Functions.AAdd(aParams, cSearch + "%");
			}
			else if(nCriteria == 4) // ending with
			{
				Functions.AAdd(aParams, "%" + cSearch);
			}
		}
		
		cQuery += ")";
		
		if(!Functions.Empty(cOrder))
		{
			// cOrder is appended as SQL text after the closing parenthesis, not as a parameter.
			cQuery += " ORDER BY " + cOrder;
		}
		
		return cQuery;
	}
}
