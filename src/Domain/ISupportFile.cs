namespace Domain
{
    /// <summary>
    /// An item that files can be attached to.
    /// </summary>
    public interface ISupportFile
    {
    }

    /// <summary>
    /// An item that files of the type are attached to.
    /// </summary>
    public interface ISupportFile<TFile> : ISupportFile
        where TFile : FileMeta
    {
    }
}
