namespace Desktop.Common.Images.Services
{
    /// <summary>What exporting a picture does with a file of the same name.</summary>
    public enum ImageFileCreationOptions
    {
        Overwrite,
        DoNotOverwrite
    }
}
