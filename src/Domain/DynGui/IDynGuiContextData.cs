namespace Domain.DynGui
{
    /// <summary>The standard values a field value is derived from (e.g. a room's data-sheet template).</summary>
    public interface IDynGuiContextData
    {
        bool HasStdData { get; }

        string StdTextValue { get; }

        decimal StdNumericValue { get; }

        bool StdLogicValue { get; }

        string StdHtmlValue { get; }
    }
}
