namespace Domain.Services
{
    /// <summary>
    /// How an occurrence of one room compares with the other room's; mapped by name to the
    /// database enum occurrence_comparison_status.
    /// </summary>
    public enum OccurrenceComparisonStatus
    {
        /// <summary>Both rooms hold the occurrence with the same data.</summary>
        Equal,

        /// <summary>Both rooms hold the occurrence, with different data.</summary>
        Different,

        /// <summary>Only the source room holds the occurrence.</summary>
        OnlyInSource,

        /// <summary>Only the target room holds the occurrence.</summary>
        OnlyInTarget,
    }
}
