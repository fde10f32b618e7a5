/*
 * Holds a named-pipe base address format with one {0} slot, plus a client endpoint name.
 */
namespace Infrastructure.Integration.WCF
{
    public static class WcfBaseUri
    {
        public const string ModelToDbBaseAddress = "net.pipe://localhost/galteNix/{0}/";
        public const string ModelToDbClientEndpointName = "BaseClient";
    }
}
