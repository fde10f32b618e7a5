namespace Domain.Services.Files
{
  /// <summary>What the user may do with the files of each kind of item, as the file kinds themselves tell.</summary>
  public class GenericFileService : IGenericFileService
  {
    public bool CanReadFilesOfType<TFile>(IUserPermission userPermission) where TFile : FileMeta, new()
    {
      return new TFile().HasReadPermission(userPermission);
    }
  }
}
