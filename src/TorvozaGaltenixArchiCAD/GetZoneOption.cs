namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Which zones of the model a zone query reads.
	/// </summary>
	public enum GetZoneOption {
		AllInProject
	}
}
