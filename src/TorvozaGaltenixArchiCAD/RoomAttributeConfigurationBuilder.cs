using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Torvoza.Galtenix.ArchiCAD.Classes;
using Torvoza.Galtenix.ORM;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The configurations linking ArchiCAD zones to galteNix rooms ("ac-zone").
	/// </summary>
	public sealed class RoomAttributeConfigurationBuilder : AcAttributeConfigurationBuilder {
		public RoomAttributeConfigurationBuilder(RoomConfigurationAttributeDefinitionManager galtenixAttributeManager, IUserPermission currentUser,
			IUserPreferenceService userPreferenceService, IItemCache cache, AcExternalRoomAttributeManager externalAttributeManager)
			: base(galtenixAttributeManager, currentUser, Registry.Key.RoomConfiguration, userPreferenceService, cache, externalAttributeManager) {
		}

		protected override string Type => ArchicadAttributeConfigurationTypes.Room;
	}
}
