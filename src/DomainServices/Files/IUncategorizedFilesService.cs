using System.Collections.Generic;
using Infrastructure.ORM.Attribute;

namespace Domain.Services.Files
{
  public interface IUncategorizedFilesService
  {
    IEnumerable<FileMeta> GetAllUnCategorizedFiles(IEnumerable<AttributeDefinition> attributesDefinitionsToLoad);

    /// <summary>
    /// Files of one entity type without classification, loaded without extra attributes.
    /// </summary>
    IEnumerable<FileMeta> GetFilesFor<TEntityType>() where TEntityType : ISupportFile;
  }
}
