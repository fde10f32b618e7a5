using Domain;
using Domain.Services;

using Npgsql;
using Npgsql.NameTranslation;

namespace Frontend.Infrastructure.Data
{
    public static class NpgsqlUtil
    {
        public static void RegisterCustomPgTypes()
        {
            // Maps the composite with default naming.
            NpgsqlConnection.GlobalTypeMapper.MapComposite<OccurrenceComparisonResult>(null, null);
            // Specify the underscored name of the type instead of translating from a PascalCased .NET type name.
            NpgsqlConnection.GlobalTypeMapper.MapEnum<OccurrenceComparisonStatus>("occurrence_comparison_status", new NpgsqlNullNameTranslator());
        }
    }
}
