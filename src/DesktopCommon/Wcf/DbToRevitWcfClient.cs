using Desktop.Common.Uri;

namespace Desktop.Common.Wcf {
	/// <summary>
	/// Selects rooms and occurrences in a running Revit instance through a named pipe WCF connection.
	/// </summary>
	public class DbToRevitWcfClient : DbToModelWcfClientBase, IDbToRevitWcfClient {
		/// <summary>
		/// Suffixed with EndPointSelectionManager to form the selection endpoint the Revit side
		/// must listen on.
		/// </summary>
		public const string BaseAddress = "net.pipe://localhost/galteNix/Revit";

		/// <summary>
		/// The process name is used for process lookup and must match the executable name without
		/// extension.
		/// </summary>
		public DbToRevitWcfClient() : base(
			BaseAddress,
			"Revit",
			"Autodesk Revit",
			Languages.Language.GetLang("LANG_REVIT_NOT_RUNNING"),
			Languages.Language.GetLang("LANG_REVIT_IS_BUSY"),
			Languages.Language.GetLang("LANG_MULTIPLE_REVIT_INSTANCES")) {

		}
	}
}
