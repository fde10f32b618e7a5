using System.Collections.Generic;
using System.Linq;
using Infrastructure.Helpers;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Domain.Services.Files
{
  internal sealed class UncategorizedFilesService : IUncategorizedFilesService
  {
    private readonly IUserPermission userPermission;
    private readonly IGenericFileTypeService genericFileTypeService;
    private readonly IGenericFileService genericFileService;
    private readonly IDbItemBuilderFactory itemMapperBuilderFactory;
    private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;

    public UncategorizedFilesService(IUserPermission userPermission, IGenericFileTypeService genericFileTypeService, IGenericFileService genericFileService, IDbItemBuilderFactory itemMapperBuilderFactory, IItemPropertyMapperFactory itemPropertyMapperFactory)
    {
      this.userPermission = userPermission;
      this.genericFileTypeService = genericFileTypeService;
      this.genericFileService = genericFileService;
      this.itemMapperBuilderFactory = itemMapperBuilderFactory;
      this.itemPropertyMapperFactory = itemPropertyMapperFactory;
    }

    public IEnumerable<FileMeta> GetAllUnCategorizedFiles(IEnumerable<AttributeDefinition> attributesDefinitionsToLoad)
    {
      // Null becomes an empty list, and the sequence is materialized once so it is not
      // re-enumerated per file type.
      attributesDefinitionsToLoad = attributesDefinitionsToLoad?.AsList() ?? Enumerable.Empty<AttributeDefinition>().ToList();
      List<FileMeta> files = new List<FileMeta>();
      // Each file type is queried on its own, and types the user may not read add nothing.
      files.AddRange(GetFiles<ArticleFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<OccurrenceFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<ProductFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<RoomFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<RoomTemplateFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<RoomLevelFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<ProjectFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<SystemFile>(attributesDefinitionsToLoad));
      files.AddRange(GetFiles<ResponsibilityFile>(attributesDefinitionsToLoad));

      return files;
    }

    public IEnumerable<FileMeta> GetFilesFor<TEntityType>() where TEntityType : ISupportFile
    {
      // Only the listed entity types are handled; any other type fails through CaseDefaultFail.
      var factory = new SimpleTypeSwitch<IEnumerable<FileMeta>>();
      return factory
        .Case<ProjectEntity>(() => GetFiles<ProjectFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<Article>(() => GetFiles<ArticleFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<Occurrence>(() => GetFiles<OccurrenceFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<Product>(() => GetFiles<ProductFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<Domain.System>(() => GetFiles<SystemFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<Room>(() => GetFiles<RoomFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<RoomTemplate>(() => GetFiles<RoomTemplateFile>(Enumerable.Empty<AttributeDefinition>()))
        .Case<RoomLevel>(() => GetFiles<RoomLevelFile>(Enumerable.Empty<AttributeDefinition>()))
        .CaseDefaultFail()
        .Switch<TEntityType>("GetFilesFor");
    }

    private static DbFilter GetFilesFilterForTableWithoutClassification(string entityName)
    {
      // entityName is spliced into the table name, so it must come from the file type service, not
      // from user input; a file with any classification row is excluded.
      return new DbFilter($"fileid NOT IN (SELECT fileid from {entityName}_file_classification_map)");
    }

    private IEnumerable<TFile> GetFiles<TFile>(IEnumerable<AttributeDefinition> attributesDefinitionsToLoad) where TFile : FileMeta, ISupportFileFor, new()
    {
      // Missing read permission yields an empty sequence instead of an error.
      if (!genericFileService.CanReadFilesOfType<TFile>(userPermission))
      {
        return Enumerable.Empty<TFile>();
      }

      var entityName = genericFileTypeService.EntityBaseNameFor<TFile>();
      var builder = itemMapperBuilderFactory.Get<TFile>();
      var mapper = itemPropertyMapperFactory.Get<TFile>();
      var attributesDefinitions = attributesDefinitionsToLoad.AsList();
      // Definitions are swapped for the mapper's own properties by StringId; with none given, the
      // empty list is passed through.
      if (attributesDefinitions.Any())
      {
        attributesDefinitions = attributesDefinitions
          .Select(def => mapper.GetPropertyRecursiveById(def.StringId))
          .AsList();
      }
      var filter = GetFilesFilterForTableWithoutClassification(entityName);
      return builder.GetItems(filter, attributesDefinitions);
    }
  }
}
