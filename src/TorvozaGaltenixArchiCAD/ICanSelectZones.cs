namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Selects a zone in ArchiCAD's model, or clears the selection.
	/// </summary>
	public interface ICanSelectZones {
		void SelectZone(AcZoneItem zone);

		void ClearSelection();
	}
}
