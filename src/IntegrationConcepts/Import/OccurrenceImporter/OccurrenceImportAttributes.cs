using Infrastructure.ORM;

namespace Integration.Concepts.Import.OccurrenceImporter;

/// <summary>
/// Defines the constants which represent attributes used in occurrence import.
/// </summary>
public static class OccurrenceImportAttributes
{
    // Primary System attributes
    public const string PrimarySystemByPrefix = "primary_system_by_";
    /// <summary>
    /// Keeps the "primary_system_by_" prefix, so IsPrimarySystemAttribute matches it; a new key
    /// without that prefix would not count as a Primary System link.
    /// </summary>
    public const string PrimarySystemById = "primary_system_by_id";
    /// <summary>
    /// Matched by prefix like the id key, so the lookup by number and by identifier are treated
    /// alike by the check.
    /// </summary>
    public const string PrimarySystemByNumber = "primary_system_by_number";

    // Secondary System attributes
    public const string SecondarySystemByPrefix = "secondary_system_by_";
    /// <summary>
    /// Starts with "secondary_system_by_", not the primary prefix, so the two checks never both
    /// match one key.
    /// </summary>
    public const string SecondarySystemById = "secondary_system_by_id";
    /// <summary>
    /// Any further secondary key must keep this prefix to be recognised by
    /// IsSecondarySystemAttribute.
    /// </summary>
    public const string SecondarySystemByNumber = "secondary_system_by_number";

    /// <summary>
    /// Check if the attribute represents a Primary System link
    /// </summary>
    /// <param name="attribute">The attribute to check</param>
    /// <returns>True if the attribute is a Primary System link</returns>
    public static bool IsPrimarySystemAttribute(IAttributeDefinition attribute) =>
        attribute.StringId.StartsWith(PrimarySystemByPrefix, System.StringComparison.Ordinal);

    /// <summary>
    /// Check if the attribute represents a Secondary System link
    /// </summary>
    /// <param name="attribute">The attribute to check</param>
    /// <returns>True if the attribute is a Secondary System link</returns>
    public static bool IsSecondarySystemAttribute(IAttributeDefinition attribute) =>
        attribute.StringId.StartsWith(SecondarySystemByPrefix, System.StringComparison.Ordinal);
}
