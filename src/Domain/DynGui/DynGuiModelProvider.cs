namespace Domain.DynGui
{
    /// <summary>
    /// Builds each model from the window cache of its area on every read, so a cache the
    /// IWindowCacheManager dropped is read anew.
    /// </summary>
    public class DynGuiModelProvider : IDynGuiModelProvider
    {
        private readonly IWindowCacheProvider windowCacheProvider;

        public DynGuiModelProvider(IWindowCacheProvider windowCacheProvider)
        {
            this.windowCacheProvider = windowCacheProvider;
        }

        public DynGuiModel ArticleDataModel => new DynGuiModel(windowCacheProvider.ArticleTypeWindowCache);

        public DynGuiModel OccurrenceDataModel => new DynGuiModel(windowCacheProvider.ArticleInstanceWindowCache);

        public DynGuiModel FunctionDataModel => new DynGuiModel(windowCacheProvider.FunctionProgramWindowCache);
    }
}
