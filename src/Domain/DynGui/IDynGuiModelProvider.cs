namespace Domain.DynGui
{
    /// <summary>The DynGui models of the article data, occurrence data and function program.</summary>
    public interface IDynGuiModelProvider
    {
        DynGuiModel ArticleDataModel { get; }

        DynGuiModel OccurrenceDataModel { get; }

        DynGuiModel FunctionDataModel { get; }
    }
}
