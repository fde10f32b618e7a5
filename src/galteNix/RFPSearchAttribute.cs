/*
 * Builds the SQL join for a search on one room data-sheet field and lets the user pick that field.
 * GetFromJoinClause appends five bind values for the join's placeholders and returns a fragment
 * that joins the function's rows under the field's own alias. GetSearchAttribute opens the field
 * tree selector and returns a new attribute that carries the chosen field cache, or null.
 */
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public partial class RFPSearchAttribute : DynamicFieldSearchAttribute
{
	public RFPSearchAttribute(Project oProject, string cName) : base(oProject, cName)
	{
	}

	public override string GetFromJoinClause(__Array aParams)
	{
		string cRet;
		// The values are appended, not set, so earlier entries in aParams keep their places; these
		// five must stay in the order of the five placeholders.
		AAdd(aParams, oFieldCache.FlagNo);
		AAdd(aParams, oFieldCache.GroupNo);
		AAdd(aParams, oFieldCache.GroupElementNo);
		AAdd(aParams, oFieldCache.FieldNo);
		AAdd(aParams, oProject.Number);
		// The alias is the prefix followed by the four numbers separated by underscores, so each
		// field gets its own join alias.
		cRet = JoinAlias;
		// Both %1 and %2 become the alias, so the join matches r.id against that alias's room
		// column; the outer query must name its room table r.
		return StringMergeArray("get_all_rfp_data_in_project(?,?,?,?,?) AS %1 ON (r.id = %2.room)", new __Array(new __Usual[] { cRet, cRet }));
	}

	public override DynamicFieldSearchAttribute GetSearchAttribute(Window oOwnerWin)
	{
		RFPSearchAttribute result;
		RFPFieldTreeSelectorDialog oWin = new RFPFieldTreeSelectorDialog(oOwnerWin, oProject);
		oWin.Show(3);
		// Only a result of 1 with a field selected yields an attribute; any other close returns
		// null.
		if (oWin.Result == 1 && !Empty(oWin.SelectedFieldCache))
		{
			result = new RFPSearchAttribute(oProject, "");
			result.FieldCache = oWin.SelectedFieldCache;
			return result;
		}
		return null;
	}
}
