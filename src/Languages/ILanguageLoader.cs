namespace Languages
{
    /// <summary>
    /// Looks up the text of a language key for the current culture.
    /// </summary>
    public interface ILanguageLoader
    {
        void SetCultureProvider(ICultureProvider newCultureProvider);

        bool TryLoad(string name, out string translation);
    }
}
