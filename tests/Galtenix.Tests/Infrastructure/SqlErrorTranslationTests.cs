using Galtenix.Tests.Support;
using Infrastructure.Data;
using Languages;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Configuration;
using Xunit;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// PostgreSQL errors (SQLSTATE and the application's own error numbers) translated into the
/// messages the user sees, by the database error handler the client's container binds, over the 031 handler base.
/// </summary>
public sealed class SqlErrorTranslationTests : IDisposable
{
    // The program's connections show the server's error detail, which the handlers read.
    private readonly NpgsqlTestExecuter executer = new(OpenWithErrorDetail());

    private static NpgsqlConnection OpenWithErrorDetail()
    {
        var connection = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString) { IncludeErrorDetail = true }.ConnectionString);
        connection.Open();
        return connection;
    }

    // The handler the client's container gives for ISqlExceptionHandler.
    private readonly ISqlExceptionHandler handler = new StandardKernel(new DatabaseNinjectModule()).Get<ISqlExceptionHandler>();

    public void Dispose() => executer.Dispose();

    private SqlError Translate(string sql)
    {
        var e = Assert.Throws<PostgresException>(() => executer.ExecuteNonQuery(sql, null!));
        return handler.HandleException(e, executer, null!);
    }

    [Fact]
    public void Constraint_violations_are_named_by_the_constraint_and_tables_involved()
    {
        executer.ExecuteNonQuery(
            "CREATE TEMP TABLE classification_entry (code text CONSTRAINT classification_entry_code_key UNIQUE, name text NOT NULL);" +
            "INSERT INTO classification_entry VALUES ('A', 'a');" +
            "CREATE TEMP TABLE supplier (id int PRIMARY KEY); INSERT INTO supplier VALUES (1);" +
            "CREATE TEMP TABLE offer (supplier_id int REFERENCES supplier(id)); INSERT INTO offer VALUES (1);" +
            "CREATE TEMP TABLE currency (code text PRIMARY KEY);" +
            "CREATE TEMP TABLE price (currency text REFERENCES currency(code));", null!);

        var duplicate = Translate("INSERT INTO classification_entry VALUES ('A', 'b')");
        Assert.Equal(("23505", SqlErrorType.HandledError), (duplicate.ErrorCode, duplicate.ErrorType));
        Assert.Equal(Language.GetLang("LANG_DUPLICATE_CLASSIFICATION_ENTRY_CODE_FOUND"), duplicate.Description);

        var notNull = Translate("INSERT INTO classification_entry VALUES ('B', NULL)");
        Assert.Equal(("23502", Language.GetLang("LANG_ERROR_INSERTING_NOT_NULL_VALUE")), (notNull.ErrorCode, notNull.Description));

        var stillReferenced = Translate("DELETE FROM supplier");
        Assert.Equal(("23503", Language.GetLang("LANG_SUPPLIER_STILL_HAS_OFFER")), (stillReferenced.ErrorCode, stillReferenced.Description));

        var missingCurrency = Translate("INSERT INTO price VALUES ('NOK')");
        Assert.Equal(Language.GetLang("LANG_INVALID_CURRENCY", "NOK"), missingCurrency.Description);
    }

    [Fact]
    public void Application_errors_are_read_from_the_number_that_ends_the_raised_message()
    {
        executer.ExecuteNonQuery(
            "DELETE FROM room_function_structure_name; DELETE FROM preferences WHERE name = 'func_no_room_level_depth';" +
            "INSERT INTO room_function_structure_name VALUES (1, 'Building'), (3, 'Room');" +
            "INSERT INTO preferences (name, value) VALUES ('func_no_room_level_depth', '3');", null!);
        try
        {
            var structureName = Translate("DO $$ BEGIN RAISE EXCEPTION 'Level may not be moved 117'; END $$");
            Assert.Equal(("P0001", SqlErrorType.CustomError), (structureName.ErrorCode, structureName.ErrorType));
            Assert.Equal(Language.GetLang("LANG_ERROR_117_2").Replace("%1", "room"), structureName.Description);

            // Without a configured depth, depth 2 is used, which names no level here.
            executer.ExecuteNonQuery("DELETE FROM preferences WHERE name = 'func_no_room_level_depth'", null!);
            Assert.Equal(Language.GetLang("LANG_ERROR_117_1"), Translate("DO $$ BEGIN RAISE EXCEPTION 'error 117'; END $$").Description);

            Assert.Equal(Language.GetLang("LANG_OUT_OF_MEMORY"), Translate("DO $$ BEGIN RAISE EXCEPTION 'out of memory 53200'; END $$").Description);

            var unknown = Translate("DO $$ BEGIN RAISE EXCEPTION 'no such number 999' USING DETAIL = 'more'; END $$");
            Assert.Equal(("no such number 999", "more"), (unknown.ErrorMessage.MainDescription, unknown.ErrorMessage.SmallText));

            var shortDenied = Translate("DO $$ BEGIN RAISE EXCEPTION 'x 701'; END $$");
            Assert.Equal(Language.GetLang("LANG_PERMISSION_DENIED_FOR_EDITING") + "\nx", shortDenied.Description);
        }
        finally
        {
            executer.ExecuteNonQuery("DELETE FROM room_function_structure_name; DELETE FROM preferences WHERE name = 'func_no_room_level_depth'", null!);
        }
    }

    [Fact]
    public void Timeouts_are_handled_and_unknown_codes_pass_through_unhandled()
    {
        var timeout = Translate("SET statement_timeout = 20; SELECT pg_sleep(2)");
        Assert.Equal((SqlErrorType.HandledError, Language.GetLang("LANG_QUERY_TIMEOUT")), (timeout.ErrorType, timeout.Description));

        var unknown = Translate("SELECT * FROM no_such_table");
        Assert.Equal(("42P01", SqlErrorType.UnhandledError), (unknown.ErrorCode, unknown.ErrorType));
        Assert.Contains("no_such_table", unknown.Description);
    }
}
