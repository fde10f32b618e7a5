namespace Domain
{
    /// <summary>
    /// A file that is attached to items of one type.
    /// </summary>
    public interface ISupportFileFor
    {
    }

    /// <summary>
    /// A file of the type that is attached to items of the entity type.
    /// </summary>
    public interface ISupportFileFor<TFile, TEntity> : ISupportFileFor
        where TFile : FileMeta
        where TEntity : ISupportFile<TFile>
    {
    }
}
