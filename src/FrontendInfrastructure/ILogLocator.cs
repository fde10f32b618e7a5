namespace Frontend.Infrastructure
{
    /// <summary>
    /// Content of Galtenix log folder.
    /// </summary>
    public interface ILogLocator
    {
        /// <summary>
        /// Absolute path to the folder with Galtenix log.
        /// </summary>
        string GetLogFolder();
    }
}
