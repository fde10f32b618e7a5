using Frontend.Infrastructure.Data.SqlProxy;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// The legacy query path: a positional query is turned into named parameters, run on
/// PostgreSQL, and its fields read through the SQL proxy's legacy result.
/// </summary>
public sealed class DBUtilTests
{
    [Fact]
    public void A_positional_query_runs_and_its_fields_read_with_null_as_empty_values()
    {
        var (query, parameters) = DBUtil.TranslateQuery(
            "SELECT ?::int AS n, 'what?' AS q, ?::text AS s, NULL::int AS ni, NULL::text AS ns, ?::boolean AS b",
            42, "x", true);

        Assert.Equal("SELECT :p1::int AS n, 'what?' AS q, :p2::text AS s, NULL::int AS ni, NULL::text AS ns, :p3::boolean AS b", query);

        using var connection = TestDatabase.Open();
        using var command = new NpgsqlCommand(query, connection);
        foreach (var parameter in parameters)
        {
            DBUtil.ThrowIfInvalidParam(parameter.Key, parameter.Value);
            command.Parameters.AddWithValue(parameter.Key, parameter.Value);
        }

        using var reader = command.ExecuteReader();
        using var result = ProxyQueryResultLegacy.FromReader(reader);

        Assert.Equal(42, result.FieldGetIntByName("n"));
        Assert.Equal("what?", result.FieldGetStringByName("q"));
        Assert.Equal("x", result.FieldGetStringByName("s"));
        Assert.Equal(0, result.FieldGetIntByName("ni"));
        Assert.Equal(string.Empty, result.FieldGetStringByName("ns"));
        Assert.True(result.FieldGetBoolByName("b"));
        Assert.Equal("SELECT 42::int", DBUtil.GetCommandText(new NpgsqlCommand("SELECT :p1::int", connection) { Parameters = { new NpgsqlParameter("p1", 42) } }));
    }

    [Fact]
    public void More_placeholders_than_values_and_unbindable_parameters_are_refused()
    {
        Assert.Throws<ArgumentException>(() => DBUtil.TranslateQuery("SELECT ?, ?", 1));
        Assert.Throws<ArgumentException>(() => DBUtil.ThrowIfInvalidParam("a name", 1));
        Assert.Throws<ArgumentException>(() => DBUtil.ThrowIfInvalidParam("p1", System.DayOfWeek.Monday));
    }

    [Theory]
    [InlineData("t", true)]
    [InlineData("yes", true)]
    [InlineData("f", false)]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void Legacy_flag_values_read_as_bool(object value, bool expected)
    {
        Assert.Equal(expected, DBUtil.ToBool(value));
    }
}
