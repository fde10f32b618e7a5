using System;
using System.Collections.Generic;

namespace Domain.Services.Files
{
  /// <summary>The kinds of items that carry files, and the tables their files are kept in.</summary>
  public interface IGenericFileTypeService
  {
    /// <summary>The item types files can be attached to.</summary>
    IEnumerable<Type> SupportFileTypes { get; }

    /// <summary>The stem of the file kind's tables: "article" for article_file, article_file_map, article_file_classification_map.</summary>
    string EntityBaseNameFor<TFile>() where TFile : FileMeta, new();
  }
}
