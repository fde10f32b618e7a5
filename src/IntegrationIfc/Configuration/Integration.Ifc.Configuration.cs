/*
 * Holds the string keys naming four IFC attribute configuration kinds: article, occurrence, room
 * and system.
 */
namespace Integration.Ifc.Configuration
{
    public static class IfcAttributeConfigurationTypes
    {
        public const string Article = "ifc-article";
        public const string Occurrence = "ifc-occurrence";
        public const string Room = "ifc-room";
        public const string System = "ifc-system";
    }
}
