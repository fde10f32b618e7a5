using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Domain.Services.Files
{
  /// <summary>
  /// What the user may do with the files of each kind of item, as the file kinds themselves tell;
  /// the kind of an item's files is the one its ISupportFile&lt;TFile&gt; names, kept in the file
  /// kind's relation (which the "file" relation holds all of).
  /// </summary>
  public class GenericFileService : IGenericFileService
  {
    private readonly IGenericFileTypeService fileTypeService;
    private readonly IDbItemBuilderFactory builderFactory;
    private readonly IDbItemMapperFactory mapperFactory;

    public GenericFileService(IGenericFileTypeService fileTypeService, IDbItemBuilderFactory builderFactory, IDbItemMapperFactory mapperFactory)
    {
      this.fileTypeService = fileTypeService;
      this.builderFactory = builderFactory;
      this.mapperFactory = mapperFactory;
    }

    public bool CanReadFilesOfType<TFile>(IUserPermission userPermission) where TFile : FileMeta, new()
    {
      return new TFile().HasReadPermission(userPermission);
    }

    public Func<TEntity, bool> CanEditFileFunc<TEntity>(IUserPermission userPermission) where TEntity : class, ISupportFile
    {
      var canEdit = CanEditFileFunc(typeof(TEntity), userPermission);
      return entity => canEdit(entity);
    }

    /// <summary>
    /// The user must be able to read files of the item's kind, and an item that checks its own
    /// rights must not be read-only for the user.
    /// </summary>
    public Func<ISupportFile, bool> CanEditFileFunc(Type entityType, IUserPermission userPermission)
    {
      // An item whose files are of no one kind (a file classification) has only its own rights checked.
      var fileType = FileTypeOrNull(entityType);
      var canReadKind = fileType == null || ((FileMeta)Activator.CreateInstance(fileType)).HasReadPermission(userPermission);
      return entity => canReadKind && !(entity is IPermissionCheck check && check.IsReadOnly(userPermission));
    }

    public DbFilter FilterByFileSource<TEntity>() where TEntity : ISupportFile
    {
      return FilterByFileSource(typeof(TEntity));
    }

    public DbFilter FilterByFileSource(Type entityType)
    {
      return new DbFilter($"fileid IN (SELECT fileid FROM {mapperFactory.Get(FileTypeFor(entityType)).RelationName})");
    }

    public TFile ReadAs<TFile>(FileMeta file) where TFile : FileMeta, new()
    {
      var builder = builderFactory.Get<TFile>();
      var item = Expression.Parameter(typeof(TFile), "file");
      foreach (var relation in mapperFactory.Get<TFile>().HasManyDefinitions)
        builder = builder.Including(Expression.Lambda<Func<TFile, object>>(Expression.Property(item, relation.PropertyInfo), item));

      return builder.GetItem(file.Id);
    }

    /// <summary>
    /// A file already read as a kind is read again as that kind; a plain file is looked for among
    /// the kinds of the items that carry files. A new file, kept nowhere yet, is returned as it is.
    /// </summary>
    public FileMeta ReadAsSourceType(FileMeta file)
    {
      if (file.IsNew)
        return file;

      var kinds = file.GetType() != typeof(FileMeta)
        ? new[] { file.GetType() }
        : fileTypeService.SupportFileTypes.Select(FileTypeFor).ToArray();
      var readAs = typeof(GenericFileService).GetMethod(nameof(ReadAs));
      return kinds.Select(kind => (FileMeta)readAs.MakeGenericMethod(kind).Invoke(this, new object[] { file })).FirstOrDefault(read => read != null);
    }

    /// <summary>
    /// The file is new and has its content still on disk (TempPath); its size is that of the file
    /// there.
    /// </summary>
    public FileMeta CreateFor(string name, string path, IEnumerable<FileClassification> classifications)
    {
      var file = new FileMeta { Name = name, TempPath = path, IsNew = true, Size = (int)new FileInfo(path).Length };
      file.Classifications.AddRange(classifications);
      return file;
    }

    private static Type FileTypeFor(Type entityType)
    {
      return FileTypeOrNull(entityType)
             ?? throw new ArgumentException($"{entityType.Name} carries no files.", nameof(entityType));
    }

    private static Type FileTypeOrNull(Type entityType)
    {
      return entityType.GetInterfaces()
               .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISupportFile<>))
               ?.GetGenericArguments()[0];
    }
  }
}
