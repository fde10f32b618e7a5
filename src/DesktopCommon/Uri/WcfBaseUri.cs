/*
 * Constants for a WCF named-pipe connection on the local machine.
 */
namespace Desktop.Common.Uri
{
    public static class WcfBaseUri
    {
        /// <summary>
        /// Fill the {0} placeholder with string.Format before using this address.
        /// </summary>
        public const string ModelToDbBaseAddress = "net.pipe://localhost/galteNix/{0}/";
        public const string ModelToDbClientEndpointName = "BaseClient";
    }
}
