using System;
using System.Collections.Generic;
using Infrastructure.ORM;

namespace Domain.Services.Files
{
  /// <summary>
  /// The item types with files, and the table stem of each file kind, taken from the file kind's
  /// mapper (its relation is &lt;stem&gt;_file).
  /// </summary>
  public class GenericFileTypeService : IGenericFileTypeService
  {
    private const string FileTableSuffix = "_file";

    private readonly IDbItemMapperFactory mapperFactory;

    public GenericFileTypeService(IDbItemMapperFactory mapperFactory)
    {
      this.mapperFactory = mapperFactory;
    }

    public IEnumerable<Type> SupportFileTypes { get; } = new[]
    {
      typeof(ProjectEntity), typeof(Article), typeof(Occurrence), typeof(Product), typeof(Domain.System),
      typeof(Room), typeof(RoomTemplate), typeof(RoomLevel),
    };

    public string EntityBaseNameFor<TFile>() where TFile : FileMeta, new()
    {
      var relation = mapperFactory.Get<TFile>().RelationName;
      return relation.EndsWith(FileTableSuffix, StringComparison.Ordinal)
        ? relation.Substring(0, relation.Length - FileTableSuffix.Length)
        : relation;
    }
  }
}
