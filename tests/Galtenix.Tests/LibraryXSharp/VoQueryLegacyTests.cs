using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using XSharp;
using Xunit;

namespace Galtenix.Tests.LibraryXSharp;

/// <summary>
/// The legacy query path takes its executer from the program's container, which other tests
/// configure too, so these tests run alone.
/// </summary>
[CollectionDefinition(nameof(VoQueryLegacyTests), DisableParallelization = true)]
public class VoQueryLegacyCollection
{
}

[Collection(nameof(VoQueryLegacyTests))]
public class VoQueryLegacyTests
{
    private static void WithExecuter(Action<NpgsqlTestExecuter> test)
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("CREATE TEMP TABLE legacy_row (n int, name text, note text DEFAULT 'none')", new ParamDictionary());
            test(executer);
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }

    private static object[] Row(string where)
    {
        var result = VoQueryLegacy.ExecuteQueryToResult("SELECT n, name, note FROM legacy_row WHERE " + where, new __Array(), __Usual._NIL);
        Assert.Equal(1, result.RowCount);
        return new[] { result.FieldGetObject(1), result.FieldGetObject(2), result.FieldGetObject(3) };
    }

    [Fact]
    public void Markers_take_the_arguments_in_order_and_an_empty_argument_becomes_null()
    {
        WithExecuter(_ =>
        {
            Assert.True(VoQueryLegacy.ExecuteNonQuery("INSERT INTO legacy_row (n, name, note) VALUES (?, ?, ?)", new __Array(new __Usual[] { 1, "", "why?" }), __Usual._NIL));
            Assert.Equal(new object[] { 1, null, "why?" }, Row("n = 1"));

            var result = VoQueryLegacy.ExecuteQueryToResult("SELECT name FROM legacy_row WHERE note = 'why?' AND n = ?", new __Array(new __Usual[] { 1 }), __Usual._NIL);
            Assert.Equal(1, result.RowCount);
        });
    }

    [Fact]
    public void Flags_choose_per_argument_between_null_default_and_the_empty_value()
    {
        WithExecuter(_ =>
        {
            var flags = new __Array(new __Usual[] { false, 1, 99 });
            Assert.True(VoQueryLegacy.ExecuteNonQuery("INSERT INTO legacy_row (name, n, note) VALUES (?, ?, ?)", new __Array(new __Usual[] { "", 0, "" }), flags));
            Assert.Equal(new object[] { null, "", "none" }, Row("n IS NULL"));

            Assert.True(VoQueryLegacy.ExecuteNonQuery("INSERT INTO legacy_row (n, name) VALUES (?, ?)", new __Array(new __Usual[] { 2, "" }), false));
            Assert.Equal(new object[] { 2, "", "none" }, Row("n = 2"));
        });
    }

    [Fact]
    public void Database_values_read_the_legacy_way_with_null_as_the_empty_value()
    {
        WithExecuter(_ =>
        {
            var result = VoQueryLegacy.ExecuteQueryToResult(
                "SELECT NULL::text AS t0, NULL::int AS i0, NULL::bool AS b0, NULL::date AS d0, 'x' AS t1, 12.7::numeric AS f1, 42::bigint AS i1, true AS b1, date '2024-05-06' AS d1",
                new __Array(), __Usual._NIL);
            __Usual Field(string name) => new __Usual(result.FieldGetObjectByName(name));

            Assert.Equal("", Functions.FromDBToString(Field("t0")));
            Assert.Equal(0, Functions.FromDBToInt(Field("i0")));
            Assert.False(Functions.FromDBToLogic(Field("b0")));
            Assert.True(Functions.FromDBToDate(Field("d0")).IsEmpty);
            Assert.Equal("x", Functions.FromDBToString(Field("t1")));
            Assert.Equal(12.7, Functions.FromDBToFloat(Field("f1")).Value);
            Assert.Equal(12, Functions.FromDBToInt(Field("f1")));
            Assert.Equal(42, Functions.FromDBToInt(Field("i1")));
            Assert.True(Functions.FromDBToLogic(Field("b1")));
            Assert.Equal(new DateTime(2024, 5, 6), Functions.FromDBToDate(Field("d1")).ToDateTime());
        });
    }

    [Fact]
    public void A_query_skipped_then_sent_to_the_top_reads_its_first_row_again()
    {
        WithExecuter(_ =>
        {
            var query = new SQLQuery("SELECT n FROM (VALUES (1), (2)) AS v (n) ORDER BY n");
            query.Skip(1);
            query.GoTop();

            Assert.True(query.BOF);
            Assert.Equal(1, query.FieldGetInt(1));
        });
    }
}
