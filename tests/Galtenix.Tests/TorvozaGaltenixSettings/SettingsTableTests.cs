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
            executer.ExecuteNonQuery("CREATE TEMP TABLE settings_vat (id serial PRIMARY KEY, name text, rate numeric, code text, zones int[] DEFAULT '{1,2}')", new ParamDictionary());
            var table = new SettingsTable(executer, "settings_vat", new ISettingsColumn[]
            {
                new KeySettingsColumn(new NoInsertSettingsColumn(new SettingsColumn("id"))),
                new SettingsColumn("name"),
                new SettingsColumn("rate", DbType.Decimal),
                // A pick list with a default for new rows: its cells hold the label, the table the data.
                new SettingsColumn("code").ForValues(() => new[] { new ComboValue("Standard rate", "S"), new ComboValue("Zero rate", "Z") }).Default(() => "Standard rate"),
            });

            var row = new SettingsRow(new[] { "", "Standard", "25", "Standard rate" });
            Assert.True(new DefaultInsertPersister(table).Persist(row));
            var id = row.Values[0];
            Assert.False(string.IsNullOrEmpty(id));

            row.Edit(new[] { id, "Reduced", "", "Zero rate" });
            Assert.True(new DefaultUpdatePersister(table).Persist(row));

            var read = Assert.Single(table.Read());
            // An emptied number is stored as NULL and read back as an empty cell.
            Assert.Equal(new[] { id, "Reduced", "", "Zero rate" }, read.Values);
            // An integer array reads as its elements joined with commas.
            var zones = new SettingsTable(executer, "settings_vat", new ISettingsColumn[] { new KeySettingsColumn(new SettingsColumn("id")), new SettingsColumn("zones") });
            Assert.Equal(new[] { id, "1,2" }, Assert.Single(zones.Read()).Values);
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }

    [Fact]
    public void A_look_up_rows_links_are_written_with_it_and_an_edit_replaces_only_the_changed_links()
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
            executer.ExecuteNonQuery("CREATE TEMP TABLE settings_group (id serial PRIMARY KEY, name text)", new ParamDictionary());
            executer.ExecuteNonQuery("CREATE TEMP TABLE settings_group_user (group_id int, user_id int)", new ParamDictionary());
            var key = new KeySettingsColumn(new NoInsertSettingsColumn(new SettingsColumn("id", DbType.Int32)));
            var users = new SettingsColumn("user_id", DbType.Int32).ForValues(() => new[] { "1", "2", "3" })
                .MultiSelect("group_id", "settings_group_user", alias => $"SELECT string_agg(user_id::text, ',' ORDER BY user_id) FROM settings_group_user WHERE group_id = {alias}.id");
            var table = new SettingsTable(executer, "settings_group", new ISettingsColumn[] { key, new SettingsColumn("name"), users });

            // Composed as the settings page composes them for a table with a multi-select column.
            var row = new SettingsRow(new[] { "", "Admins", "1,2" }, SettingsRowState.New);
            Assert.True(new CompositePersister(new DefaultInsertPersister(table), new ManyToManyInsertPersister(table, key, users)).Persist(row));
            var id = row.Values[0];

            row.Edit(new[] { id, "Admins", "2,3" });
            Assert.True(new CompositePersister(new DefaultUpdatePersister(table), new ManyToManyUpdatePersister(table, key, users)).Persist(row));

            Assert.Equal(new[] { id, "Admins", "2,3" }, Assert.Single(table.Read()).Values);
        }
        finally
        {
            kernel?.Unbind<ISqlExecuter>();
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
