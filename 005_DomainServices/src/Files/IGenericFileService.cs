namespace Domain.Services.Files
{
  /// <summary>What the user may do with the files of each kind of item.</summary>
  public interface IGenericFileService
  {
    /// <summary>Whether the user may read files of the kind.</summary>
    bool CanReadFilesOfType<TFile>(IUserPermission userPermission) where TFile : FileMeta, new();
  }
}
