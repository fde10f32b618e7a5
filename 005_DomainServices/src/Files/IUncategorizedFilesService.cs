using System.Collections.Generic;
using Infrastructure.ORM.Attribute;

namespace Domain.Services.Files
{
  public interface IUncategorizedFilesService
  {
    IEnumerable<File> GetAllUnCategorizedFiles(IEnumerable<AttributeDefinition> attributesDefinitionsToLoad);

    /// <summary>
    /// Files of one entity type without classification, loaded without extra attributes.
    /// </summary>
    IEnumerable<File> GetFilesFor<TEntityType>() where TEntityType : ISupportFile;
  }
}
