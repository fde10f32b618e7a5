using System.Data;
using System.Data.Common;
using Desktop.Common.Connection.Infrastructure;
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.Helpers;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Settings.Model;
using Torvoza.Galtenix.Settings.Model.Persisters;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixSettings;

/// <summary>
/// The settings editor's table: rows go through the legacy query API (QueryLegacy), which takes
/// its executer from the program's container, so this runs in the legacy query tests' collection.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class SettingsTableTests
{
    private sealed class ThrowingHandler : ISqlQueryErrorHandler
    {
        public SqlQueryErrorHandling ErrorHandling => SqlQueryErrorHandling.Throw;

        public bool HandleError(DbException exception) => false;
    }

    [Fact]
    public void A_row_is_inserted_with_its_generated_key_updated_by_its_original_key_and_read_back()
    {
        var builder = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        using var connection = new SqlConnection();
        Assert.True(connection.Connect(builder, PasswordHelper.ConvertToSecureString(builder.Password ?? string.Empty)));
        var executer = new SqlConnectionExecuter(() => connection, new ThrowingHandler());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        try
        {
            executer.ExecuteNonQuery("CREATE TEMP TABLE settings_vat (id serial PRIMARY KEY, name text, rate numeric)", new ParamDictionary());
            var table = new SettingsTable(executer, "settings_vat", new ISettingsColumn[]
            {
                new KeySettingsColumn(new NoInsertSettingsColumn(new SettingsColumn("id"))),
                new SettingsColumn("name"),
                new SettingsColumn("rate", DbType.Decimal),
            });

            var row = new SettingsRow(new[] { "", "Standard", "25" });
            Assert.True(new DefaultInsertPersister(table).Persist(row));
            var id = row.Values[0];
            Assert.False(string.IsNullOrEmpty(id));

            row.Edit(new[] { id, "Reduced", "" });
            Assert.True(new DefaultUpdatePersister(table).Persist(row));

            var read = Assert.Single(table.Read());
            // An emptied number is stored as NULL and read back as an empty cell.
            Assert.Equal(new[] { id, "Reduced", "" }, read.Values);
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
