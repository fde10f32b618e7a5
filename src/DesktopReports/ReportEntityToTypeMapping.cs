/*
 * Maps report entity names to domain types through a fixed four-entry table.
 */
using System;
using System.Collections.Generic;
using Domain;

namespace Desktop.Reports
{
    static class ReportEntityToTypeMapping
    {
        private static readonly Dictionary<string, Type> ReportEntityToTypeMappings = new Dictionary<string, Type>
        {
            { "items", typeof (Article) },
            { "occurrences", typeof (Occurrence) },
            { "rooms", typeof (Room) },
            { "room-templates", typeof (RoomTemplate) },
        };

        public static Type GetTypeForName(string reportEntityName)
        {
            // The lookup is case-sensitive, and an unknown name returns null; a null name makes
            // TryGetValue throw ArgumentNullException.
            return ReportEntityToTypeMappings.TryGetValue(reportEntityName, out var type) ? type : null;
        }
    }
}
