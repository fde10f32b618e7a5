namespace Domain.Services.Filter.OData
{
    /// <summary>The comparison an OData filter applies, taken over by the filters that combine it.</summary>
    public sealed class FilterOperator
    {
    }
}
