namespace Desktop.Common.Wcf {
	/// <summary>
	/// Selects rooms and occurrences in a running ArchiCAD instance through a named pipe WCF connection.
	/// </summary>
	public class DbToArchiCadWcfClient : DbToModelWcfClientBase, IDbToArchiCadWcfClient {
		/// <summary>
		/// Suffixed with EndPointSelectionManager to form the selection endpoint the ArchiCAD side
		/// must listen on.
		/// </summary>
		public const string BaseAddress = "net.pipe://localhost/galteNix/ArchiCAD";

		/// <summary>
		/// The process name is used for process lookup and must match the executable name without
		/// extension.
		/// </summary>
		public DbToArchiCadWcfClient() : base(
			BaseAddress,
			"ArchiCAD",
			"Graphisoft ArchiCAD",
			Languages.Language.GetLang("LANG_ARCHICAD_NOT_RUNNING"),
			Languages.Language.GetLang("LANG_ARCHICAD_IS_BUSY"),
			Languages.Language.GetLang("LANG_MULTIPLE_ARCHICAD_INSTANCES")) {
		}
	}
}
