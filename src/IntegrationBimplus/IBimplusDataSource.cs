/*
 * Bimplus data source that can also return every room attribute definition, keyed by a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Integration.Concepts;
using Integration.Concepts.ExternalDataSources;

namespace Integration.Bimplus
{
  public interface IBimplusDataSource : IExternalDataSource
  {
    Task<IReadOnlyDictionary<string, IExternalAttributeDefinition>> GetAllRoomAttributesAsync();
  }
}
