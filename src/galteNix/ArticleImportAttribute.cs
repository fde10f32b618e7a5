using XSharp;
using static XSharp.RT.Functions;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Used in ExcelImport to import one article for the object import.
/// </summary>
public class ArticleImportAttribute : Torvoza.Galtenix.Classes.SimpleImportAttribute {

	/// <summary>The article number column; the article found is assigned to the item's property symAssign.</summary>
	public ArticleImportAttribute(string cName, __Symbol symAssign, Project oProject) : base(cName, symAssign, "C", oProject) {
	}

	/// <summary>
	/// Imports value to object, used for and needed in inheritance. Adds instance level information.
	/// </summary>
	/// <param name="oItem"></param>
	/// <param name="uValue"></param>
	/// <param name="cUType"></param>
	/// <param name="cUName"></param>
	/// <param name="cUPrefix"></param>
	/// <returns></returns>
	protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null) {
		// Looks up an article by the number read from a spreadsheet cell and assigns it to the
		// target item under the attribute's symbol.
		string cArticleNumber = "";
		cArticleNumber = Library_XSharp.Functions.FromExcelToString(uValue);
		// An empty cell is not an error and leaves the item unchanged.
		if (Empty(cArticleNumber)) {
			return true;
		}

		Article oArticle = new Article(0, oProject, null, false);
		if (!oArticle.LoadFromFuncNo(cArticleNumber)) {
			oLogger.LogErrCol(this, Languages.Language.GetLang("LANG_ARTICLE_NOT_FOUND") + ": " + cArticleNumber);
			// A missing article is logged against this column but still returns true, so the row
			// import goes on.
			return true;
		}

		IVarPut(oItem, (string)symAssign, oArticle);

		return true;
	}

}
