/*
 * Reads the default list page size setting through the injected registry provider, passing 100 as
 * the fallback value.
 */
using Domain.Services;
using Frontend.Infrastructure.Registry;

namespace Torvoza.Galtenix.Classes.Item
{
    public class DefaultPageSizeReader
    {
        /// <summary>
        /// Passed to ReadInt as the default for the page size key.
        /// </summary>
        private const int DEFAULT_PAGE_SIZE = 100;
        private readonly IRegistryProvider registryProvider;

        public DefaultPageSizeReader(IRegistryProvider registryProvider)
        {
            this.registryProvider = registryProvider;
        }

        public int ReadListSize()
        {
            return registryProvider.ReadInt(Frontend.Infrastructure.Registry.Registry.Key.DefaultListPageSize, DEFAULT_PAGE_SIZE);
        }
    }
}
