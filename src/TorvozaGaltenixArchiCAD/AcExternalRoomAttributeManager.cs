using Torvoza.Galtenix.ArchiCAD.Classes;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The zone parameters of ArchiCAD the room configurations map to.
	/// </summary>
	public sealed class AcExternalRoomAttributeManager : AcExternalAttributeManager {
		public AcExternalRoomAttributeManager() : base(ArchicadAttributeConfigurationNames.Room) {
		}
	}
}
