namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// A zone (ArchiCAD's room element) of the model, by its element GUID.
	/// </summary>
	public class AcZoneItem {
		public AcZoneItem(string id) {
			Id = id;
		}

		public string Id { get; }
	}
}
