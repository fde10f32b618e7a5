using XSharp;
using XSharp.Internal;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Searches on dynamic data by a table prefix; both join clauses stay empty, so the prefixed
	/// table must already be in the query.
	/// </summary>
	public class DynExcelSearchAttribute : DynamicFieldSearchAttribute
	{
		protected string cDynTablePrefix;
		// GROUPS AND GROUPELEMENTS MUST BE GIVEN TO EVERY EXCELSEARCHATTRIBUTE
		// BECAUSE IN ALL CASES QUERIES MUST USE field_no.field_eval_position TO VALIDATE QUERIES
		// TABLE PREFIX DETRMINES IF QUERIES MUST BE MADE FROM THE RESULT OR FROM PERMANENT DATA
		public override Domain.DynGui.FieldCache FieldCache
		{
			set
			{
				FieldCache oField = value;
				base.FieldCache = oField;
				// The prefix and the four numbers are joined with no separator, so the prefix has
				// to be set in the constructor before FieldCache is assigned.
				cDataAttribute = cDynTablePrefix + oField.FlagNo + oField.GroupNo + oField.GroupElementNo + oField.FieldNo;
			}
		}
		// ALWAYS USE TablePrefix normal AKA "rp" If YOU WANT TO SEARCH ON SEARCH RESULT USE IT LIKE THIS: DynamicSearchAttributDef.Include(aSelect[i,1],"rp")
		// ATTENTION WHEN EXPORTING IN THAT CASE ADD ADDITIONAL GROUP EXCELSEARCHATTR WITH THE DESIRED PREFIX
		public DynExcelSearchAttribute(Project oProject, string cName, string cDynTablePrefix) : base(oProject, cName)
		{
			// Only the log entry reports an empty prefix; the object is still built and searches
			// go on with an empty prefix.
			this.cDynTablePrefix = this.cDynTablePrefix ?? "";
			this.cDynTablePrefix = cDynTablePrefix;
			if (XSharp.RT.Functions.Empty(cDynTablePrefix))
			{
				Library_XSharp.Functions.DebugOutput("ERROR: Empty table prefix. Search will fail!");
			}
		}
		public override string GetFromJoinClause(XSharp.__Array aParams)
		{
			return "";
		}
		public override string GetFromLeftJoinClause(XSharp.__Array aParams)
		{
			return "";
		}
	}
}
