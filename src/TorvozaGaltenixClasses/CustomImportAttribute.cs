using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// An import column that the import dialog reads from the row itself (for example the level
	/// number and name columns of ExcelImporterWithLevelsDialog); it writes nothing into the item.
	/// </summary>
	public class CustomImportAttribute : ImportAttribute
	{
		public CustomImportAttribute(string cName, Project oProject) : base(cName, oProject)
		{
		}

		protected override bool DoImportData(DBItem oItem, __Usual uValue, string cUType = null, string cUName = null, string cUPrefix = null)
		{
			return true;
		}
	}
}
