using System.Linq;
using Ifc.Base.IfcClasses;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Ifc.Model;

namespace Integration.Ifc.Room
{
    /// <summary>
    /// A space of the IFC model as an external room: the space's Name holds the room number, its
    /// LongName the room's name.
    /// </summary>
    public class IfcRoom : IfcExternalObject, IExternalRoom
    {
        private readonly IfcSpatialStructureElement space;

        public IfcRoom(IfcSpatialStructureElement space)
            : base(space)
        {
            this.space = space;
        }

        public string Name => (string)space.LongName;

        public string Number => (string)space.Name;

        /// <summary>The name of the storey the space is aggregated in, null when it is in none.</summary>
        public string LevelName => (string)(space.Decomposes?.Select(r => r.RelatingObject).OfType<IfcBuildingStorey>().FirstOrDefault()?.Name);
    }
}
