namespace Frontend.WPF
{
    /// <summary>
    /// Looks up a resource (for example a theme colour) by its key.
    /// </summary>
    public interface IResourceLocator
    {
        /// <summary>
        /// The resource under the key, or fallback where there is none of type T.
        /// </summary>
        T TryFind<T>(string key, T fallback);
    }
}
