using Desktop.Reports.CustomSources.Midafen;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Xunit;

namespace Galtenix.Tests.DesktopReports
{
    /// <summary>
    /// The Midafen report source: the systems and components of tdb_export_view with their
    /// document count and, through MidafenDynamicGuiAttributesItemLoader, the tdb DynGui fields
    /// as extra attributes read from tdb_export_dyn_gui_view.
    /// </summary>
    public sealed class MidafenSystemOrComponentTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public MidafenSystemOrComponentTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private void Run(string sql) => executer.ExecuteScalar(sql, null);

        [Fact]
        public void Rows_come_with_their_document_count_and_the_values_of_the_tdb_fields()
        {
            Run("INSERT INTO tdb_export_view (unique_id, system_id, item_name) VALUES ('s1', 1, 'Ventilation')");
            Run("INSERT INTO tdb_export_view (unique_id, component_id, standard_component_id, item_name) VALUES ('c2', 2, 7, 'Fan')");
            Run("INSERT INTO tdb_system_file_map VALUES (100, 1)");
            Run("INSERT INTO tdb_component_file_map VALUES (101, 2), (102, 2)");
            Run("INSERT INTO tdb_standard_component_file_map VALUES (103, 7)");
            Run("INSERT INTO tdb_flag (flag_no) VALUES ('10'); INSERT INTO tdb_group (flag_no, group_no) VALUES ('10', '1');" +
                "INSERT INTO tdb_group_element (flag_no, group_no, group_element_no) VALUES ('10', '1', '1')");
            Run("INSERT INTO tdb_field (flag_no, group_no, group_element_no, field_no, type, field_label) VALUES " +
                "('10', '1', '1', '1', 'N', 'Pressure'), ('10', '1', '1', '2', 'C', 'Colour')");
            Run("INSERT INTO tdb_export_dyn_gui_view (id, flag_no, group_no, group_element_no, field_no, text_data, numeric_data) VALUES " +
                "('s1', '10', '1', '1', '1', NULL, 4.5), ('s1', '10', '1', '1', '2', 'red', 0)");

            var builder = (DbItemBuilder<MidafenSystemOrComponent>)new NpgsqlTestItemBuilderFactory(executer).Get<MidafenSystemOrComponent>();
            var fields = builder.GetCustomAttributeDefinitions();
            var items = builder.WithAttributes(builder.GetDefaultAttributeDefinitions().Concat(fields)).SortBy(x => x.Id).Get();

            Assert.Equal(new[] { "Pressure", "Colour" }, fields.Select(f => f.Label));
            Assert.Equal(new[] { "c2", "s1" }, items.Select(i => i.Id));
            var documents = builder.Mapper.GetAttributeDefinition("no_documents");
            Assert.Equal(new[] { 3L, 1L }, items.Select(i => Convert.ToInt64(i.GetValue(documents))));
            Assert.Equal(new object[] { null, null }, fields.Select(f => items[0].GetValue(f)));
            Assert.Equal(new object[] { 4.5m, "red" }, fields.Select(f => items[1].GetValue(f)));
        }
    }
}
