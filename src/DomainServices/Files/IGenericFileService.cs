using System;
using System.Collections.Generic;
using Infrastructure.ORM;

namespace Domain.Services.Files
{
  /// <summary>What the user may do with the files of each kind of item, and the files of a kind read as that kind.</summary>
  public interface IGenericFileService
  {
    /// <summary>Whether the user may read files of the kind.</summary>
    bool CanReadFilesOfType<TFile>(IUserPermission userPermission) where TFile : FileMeta, new();

    /// <summary>Whether the user may change the files of an item of the type.</summary>
    Func<TEntity, bool> CanEditFileFunc<TEntity>(IUserPermission userPermission) where TEntity : class, ISupportFile;

    /// <summary>Whether the user may change the files of an item of <paramref name="entityType"/>.</summary>
    Func<ISupportFile, bool> CanEditFileFunc(Type entityType, IUserPermission userPermission);

    /// <summary>Restricts a query of files (FileMeta) to the files kept for items of the type.</summary>
    DbFilter FilterByFileSource<TEntity>() where TEntity : ISupportFile;

    /// <summary>Restricts a query of files (FileMeta) to the files kept for items of <paramref name="entityType"/>.</summary>
    DbFilter FilterByFileSource(Type entityType);

    /// <summary>The file read as the kind, with the items it is attached to and its classifications; null when it is no file of the kind.</summary>
    TFile ReadAs<TFile>(FileMeta file) where TFile : FileMeta, new();

    /// <summary>The file read as the kind it is kept as; null when it is kept as none.</summary>
    FileMeta ReadAsSourceType(FileMeta file);

    /// <summary>A new file, not saved yet, for the file on disk at <paramref name="path"/>, in the classifications.</summary>
    FileMeta CreateFor(string name, string path, IEnumerable<FileClassification> classifications);
  }
}
