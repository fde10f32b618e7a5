using System;
using System.Linq;
using System.Windows.Forms;
using XSharp;
using XSharp.RT;
using Core = XSharp.Core;
using Vulcan = XSharp;
namespace Torvoza.Galtenix.Classes
{
	/// <summary>Result when doing a search query</summary>
	public class SearchViewWindowResult : QueryPartsResult
	{
		// Yes/No buttons with question mark icon
		private const int nBoxYesNoQuestion = 36;
		// Reply value of the Yes button
		private const int nBoxReplyYes = 6;
		protected string cWherePart;
		
		protected string cWhereConditionDescription;
		protected XSharp.__Array aWhereParams;
		
		protected string cSavedReportType;
		public virtual string FromPartAsText { 
			get {
				return _GetPartAsText(cFromPart, aFromParams);
			}
		}
		public virtual string LeftFromPartAsText { 
			get {
				return _GetPartAsText(cLeftFromPart, aLeftFromParams);
			}
		}
		public virtual string SavedReportType { 
			
			set {
				cSavedReportType = value;
			}
		}
		public virtual string WhereConditionDescription { 
			get {
				return cWhereConditionDescription;
			}
		}
		public virtual XSharp.__Array WhereParams { 
			get {
				return aWhereParams;
			}
		}
		public virtual string WherePart { 
			get {
				if ((uint)(cWherePart==null?0:cWherePart.Length) > 0)
				{
					// The brackets keep OR conditions grouped when this part is joined to other
					// SQL with AND. An empty part returns "" instead of "()".
					return "(" + cWherePart + ")";
				}
				return "";
			}
		}
		public virtual string WherePartAsText { 
			get {
				return _GetPartAsText(WherePart, aWhereParams);
			}
		}
		// This returns a query pary with question mark translated to the value given
		public virtual string _GetPartAsText(string cQueryPart, XSharp.__Array aParams)
		{
			string cValue = "";
			string cRetVal = "";
			int nSearchFrom = 0;
			cRetVal = cQueryPart;
			
			{
				uint nStep = 1;
				uint nCount = XSharp.RT.Functions.ALen(aParams);
				for (uint nIndex = 1; nIndex <= nCount; nIndex += nStep)
				{
					cValue = "";
					XSharp.__Usual uParam = aParams[(int)nIndex - 1];
					if (XSharp.RT.Functions.IsLogic(uParam))
					{
						if ((bool)uParam)
						{
							cValue = "TRUE";
						}
						else
						{
							cValue = "FALSE";
						}
					}
					else if (XSharp.RT.Functions.IsNumeric(uParam))
					{
						// Invariant culture keeps the decimal separator as '.', whatever the
						// user's locale is.
						cValue = ((double)Library_XSharp.Functions.FromDBToFloat(uParam)).ToString(System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (XSharp.RT.Functions.IsDate(uParam))
					{
						// DToS gives the date as YYYYMMDD, so 1 March 2024 is written as
						// '20240301'.
						cValue = "'" + XSharp.RT.Functions.DToS((XSharp.__Date)uParam) + "'";
					}
					else
					{
						if (!XSharp.RT.Functions.IsString(uParam))
						{
							Library_XSharp.Functions.DebugOutput("WARNING: Not string, but assuming string");
							cValue = XSharp.RT.Functions.AsString(uParam);
						}
						else
						{
							cValue = (string)uParam;
						}
						// Backslashes are doubled before quotes. An input of a'b\c becomes
						// a''b\\c, and the check below then renders it as E'a''b\\c'.
						cValue = XSharp.RT.Functions.StrTran(
						// Escape the \ and the ' (both for PostGres and SQLLite)
						cValue, "\\", "\\\\");
						cValue = XSharp.RT.Functions.StrTran(cValue, "'", "''");
						// The E'' prefix is used only when a backslash remains, so the doubled
						// backslashes are read as escapes. Plain values get ordinary single
						// quotes.
						if (Core.Functions.At("\\", cValue) > 0)
						{
							cValue = "E'" + cValue + "'";
						}
						else
						{
							cValue = "'" + cValue + "'";
						}
					}
					// Replaces only the first "?" after the previously inlined value on each pass, so parameters must be in
					// the same order as the placeholders. With "a = ? AND b = ?" and params {1,
					// 'x'}, the result is "a = 1 AND b = 'x'".
					int nPos = cRetVal.IndexOf("?", nSearchFrom, StringComparison.Ordinal);
					if (nPos >= 0)
					{
						cRetVal = cRetVal.Substring(0, nPos) + cValue + cRetVal.Substring(nPos + 1);
						nSearchFrom = nPos + cValue.Length;
					}
				}
			}
			return cRetVal;
		}
		public virtual void AddExistingQueryPart(SearchViewWindowResult oRestrictionToAdd)
		{
			string cQueryPart = "";
			if (!XSharp.RT.Functions.Empty(oRestrictionToAdd.ID))
			{
				Library_XSharp.Functions.DebugOutput("ERROR - not supported saved searches.. I think");
			}
			cQueryPart = Core.Functions.AllTrim(oRestrictionToAdd.FromPart);
			if (!XSharp.RT.Functions.Empty(cQueryPart))
			{
				this.AddFromPart(XSharp.RT.Functions.SubStr(cQueryPart, 5), oRestrictionToAdd.FromParams);
			}
			cQueryPart = Core.Functions.AllTrim(oRestrictionToAdd.LeftFromPart);
			if (!XSharp.RT.Functions.Empty(cQueryPart))
			{
				this.AddLeftFromPart(XSharp.RT.Functions.SubStr(cQueryPart, 10), oRestrictionToAdd.LeftFromParams);
			}
			cQueryPart = Core.Functions.AllTrim(oRestrictionToAdd.WherePart);
			if (!XSharp.RT.Functions.Empty(cQueryPart))
			{
				// WherePart is already bracketed, so the added conditions stay one group under the
				// AND.
				this.AddWhereCondition("AND", cQueryPart, oRestrictionToAdd.WhereParams, "", "", oRestrictionToAdd.WhereConditionDescription);
			}
		}

		/// <summary>Add a new SQL_Condition</summary>
		/// <param name="cConditionType">String with either 'AND' or 'OR'</param>
		/// <param name="cSQLCondition">String which will be added as a condition, containing ? wherever there is a parameter</param>
		/// <param name="aParams">Array with parameters which go with the SQL argument as translation of ? in the SQL string</param>
		/// <param name="cAttribName">Name of attribute - only for display</param>
		/// <param name="cOperatorValue">Operator in text format - only for display</param>
		/// <param name="cTextValue">Value of parameter, as written in view box (text format) - only for display</param>
		/// <returns>void</returns>
		public virtual void AddWhereCondition(string cConditionType, string cSQLCondition, XSharp.__Array aParams, string cAttribName = "", string cOperatorValue = "", string cTextValue = "")
		{
			// The first condition gets no connector. Later ones are joined with the given type, in
			// the SQL and in the display text alike.
			if (!XSharp.RT.Functions.Empty(cWherePart))
			{
				cWherePart += (" " + cConditionType + " ");
				if (cConditionType == "AND")
				{
					cWhereConditionDescription = cWhereConditionDescription + (" " + Languages.Language.GetLang("LANG_AND") + " ");
				}
				else
				{
					// OR
					cWhereConditionDescription = cWhereConditionDescription + (" " + Languages.Language.GetLang("LANG_OR") + " ");
				}
			}
			cWherePart += ("(" + cSQLCondition + ")");
			cWhereConditionDescription = cWhereConditionDescription + (cAttribName + " " + cOperatorValue + " " + cTextValue);
			// Parameters are appended in call order, matching the order in which "?" appears in
			// cWherePart.
			Library_XSharp.Functions.AAppend(aWhereParams, aParams);
		}
		// Constructor
		public  SearchViewWindowResult(int nId,  Project oProject) : base(nId, oProject)
		{
			// The strings start non-null so that += and concatenation in AddWhereCondition never
			// begin from null.
			if (cWherePart == null)
				cWherePart = String.Empty;
			if (cWhereConditionDescription == null)
				cWhereConditionDescription = String.Empty;
			if (cSavedReportType == null)
				cSavedReportType = String.Empty;
			aWhereParams = new XSharp.__Array(new XSharp.__Usual[0]);
		}
		// Constructor copying the query part from another object
		public SearchViewWindowResult(SearchViewWindowResult oBasedOn) : base(oBasedOn)
		{
			if (cWherePart == null)
				cWherePart = String.Empty;
			if (cWhereConditionDescription == null)
				cWhereConditionDescription = String.Empty;
			if (cSavedReportType == null)
				cSavedReportType = String.Empty;
			cWherePart = oBasedOn.cWherePart;
			cWhereConditionDescription = oBasedOn.cWhereConditionDescription;
			// Cloned so that adding conditions to the copy leaves the source's parameter list
			// untouched.
			aWhereParams = XSharp.RT.Functions.AClone(oBasedOn.aWhereParams);
			cSavedReportType = oBasedOn.cSavedReportType;
		}
		public override bool Load(SQLQuery oQuery)
		{
			if (XSharp.RT.Functions.Empty(oQuery))
			{
				Library_XSharp.Functions.DebugOutput("ERROR: empty query!");
				return false;
			}
			cName = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name"));
			cSavedReportType = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("type"));
			cFromPart = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("from_part"));
			cLeftFromPart = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("left_from_part"));
			cWherePart = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("where_part"));
			cWhereConditionDescription = Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("query_text"));
			// Searches saved as administrator have an empty username, so only FullAdmin users (or
			// a user whose name is empty) can edit them.
			if (Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("username")) == this.oProject.User.UserName || this.oProject.User.AdmRights == Domain.PermissionLevel.FullAccess)
			{
				// User can edit query if user is owner OR has full admin rights
				this.lEditable = true;
			}
			else
			{
				this.lEditable = false;
			}
			// Save stores the *AsText forms, with values already inlined, so loaded parts contain
			// no placeholders and need no parameters.
			aFromParams = new XSharp.__Array(new XSharp.__Usual[0]);
			aLeftFromParams = new XSharp.__Array(new XSharp.__Usual[0]);
			aWhereParams = new XSharp.__Array(new XSharp.__Usual[0]);
			return true;
		}
		
		public override bool Save()
		{
			SQLQuery oQuery = null;
			string cUser = "";
			bool lRetVal = false;
			// A saved search that is neither new nor marked deleted is not written, and Save
			// returns false.
			if (IsNew)
			{
				if (this.oProject.User.AdmRights == Domain.PermissionLevel.FullAccess)
				{
					// default text: Save as Administrator (i.e. all users will be able to view this search,
					// only Administrator users can delete it)
					if ((int)new VO.TextBox(XSharp.__Usual._NIL, "", Languages.Language.GetLang("LANG_SAVE_REPORT_AS_ADMIN")) { Type = nBoxYesNoQuestion }.Show() == nBoxReplyYes)
					{
						// as admin - override users
						cUser = "";
					}
					else
					{
						cUser = this.oProject.User.UserName;
					}
				}
				else
				{
					cUser = this.oProject.User.UserName;
				}
				// The id is taken from the sequence before the insert so nID is known for the row.
				// If this fails, nothing is inserted.
				oQuery = new SQLQuery("SELECT nextval(?)", new XSharp.__Array(new XSharp.__Usual[] { "report_saved_id_seq" }));
				
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				nID = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGet(1));
				oQuery.Close();
				oQuery = new SQLQuery("INSERT INTO report_saved (id, name, username, type, query_text, left_from_part, from_part, where_part) " +
					"VALUES (?,?,?,?,?,?,?,?)",
					new XSharp.__Array(new XSharp.__Usual[] { nID, cName, cUser, cSavedReportType, this.WhereConditionDescription, this.LeftFromPartAsText, this.FromPartAsText, this.WherePartAsText }), true);
				lRetVal = oQuery.Success;
				oQuery.Close();
			}
			else if (lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM report_saved WHERE id = ?", new XSharp.__Array(new XSharp.__Usual[] { nID }), false);
				lRetVal = oQuery.Success;
			}
			if (oQuery != null)
			{
				oQuery.Close();
			}
			return lRetVal;
		}
	}
}
