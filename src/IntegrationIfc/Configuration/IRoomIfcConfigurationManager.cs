namespace Integration.Ifc.Configuration
{
    /// <summary>
    /// The IFC attribute configurations of rooms and the one in use, as the room import from IFC
    /// reads them.
    /// </summary>
    public interface IRoomIfcConfigurationManager : IIfcConfigurationManager
    {
    }
}
