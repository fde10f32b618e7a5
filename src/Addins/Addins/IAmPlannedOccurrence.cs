/*
 * Declares read-only access to a planned occurrence: quantities, optional article and list type,
 * comment, priority, editability, string-pair attributes and host kind.
 */
namespace AddIns
{
    using Infrastructure.ORM;
    using System;
    using System.Collections.Generic;

    public interface IAmPlannedOccurrence : IParametricItemRead
    {
        int? QuantityId { get; }

        int GrossQuantity { get; }

        int? ArticleId { get; }

        int? ListType { get; }

        string Comment { get; }

        string Priority { get; }

        bool IsEditable { get; }

        IEnumerable<Tuple<string, string>> InstanceAttributeValues { get; }

        OccurrenceHost Host { get; }

        int PlannedExistingQuantity { get; }

        int RealExistingQuantity { get; }

        bool HasSubArticles { get; }
    }

    /// <summary>
    /// Tells whether an occurrence belongs to a room or a room template.
    /// </summary>
    public enum OccurrenceHost
    {
        Room,
        RoomTemplate
    }

}
