using System.Collections.Generic;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Domain.Services.Files
{
  /// <summary>The folders of the file classification tree and the files of each kind filed in them.</summary>
  public interface IFileClassificationService
  {
    /// <summary>Every folder of the tree.</summary>
    IEnumerable<FileClassification> GetAll();

    /// <summary>The files of the kind kept for items of the type that are filed in the folder and pass the filter.</summary>
    IEnumerable<FileMeta> GetFilesFor<TEntityType>(FileClassification classification, DbFilter filter) where TEntityType : ISupportFile;

    /// <summary>A folder's number of files of the kind kept for items of the type.</summary>
    DbSelectAttributeDefinition GetFileCountAttribute<TEntityType>() where TEntityType : ISupportFile;
  }
}
