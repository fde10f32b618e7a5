using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Domain.Services.Files
{
  /// <summary>
  /// The file classification tree; a file of a kind is filed in a folder by a row of the kind's
  /// classification map (the map its mapper reads the file's classifications through).
  /// </summary>
  public class FileClassificationService : IFileClassificationService
  {
    private readonly IDbItemBuilderFactory builderFactory;
    private readonly IDbItemMapperFactory mapperFactory;

    public FileClassificationService(IDbItemBuilderFactory builderFactory, IDbItemMapperFactory mapperFactory)
    {
      this.builderFactory = builderFactory;
      this.mapperFactory = mapperFactory;
    }

    public IEnumerable<FileClassification> GetAll()
    {
      return builderFactory.Get<FileClassification>().Get();
    }

    public IEnumerable<FileMeta> GetFilesFor<TEntityType>(FileClassification classification, DbFilter filter) where TEntityType : ISupportFile
    {
      var inFolder = new DbFilter(
        $"fileid IN (SELECT fileid FROM {ClassificationMapOf(typeof(TEntityType))} WHERE classification_id = :classification_id)",
        new[] { new KeyValuePair<string, object>("classification_id", classification.Id) });
      return builderFactory.Get<FileMeta>().Filter(DbFilter.And(inFolder, filter)).Get();
    }

    public DbSelectAttributeDefinition GetFileCountAttribute<TEntityType>() where TEntityType : ISupportFile
    {
      var map = ClassificationMapOf(typeof(TEntityType));
      return new DbSelectAttributeDefinition($"{map}", $"{map}",
        $"SELECT count(*) FROM {map} m WHERE m.classification_id = file_classification.id",
        "file_count_" + map, new AttributeType(AttributeDataType.Int), null);
    }

    private string ClassificationMapOf(Type entityType)
    {
      var fileType = entityType.GetInterfaces()
                       .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISupportFile<>))
                       ?.GetGenericArguments()[0]
                     ?? throw new ArgumentException($"{entityType.Name} carries no files.", nameof(entityType));
      return mapperFactory.Get(fileType).HasManyDefinitions.First(r => r.ChildType == typeof(FileClassification)).MapRelation;
    }
  }
}
