using Domain.DynGui;
using Galtenix.Tests.Support;
using Infrastructure;
using Xunit;

namespace Galtenix.Tests.DomainModel;

public class DynGuiCacheTests
{
    private static FieldCache AddField(GroupElementCache element, string fieldNo, FieldDataType type, params string[] enabledBy)
    {
        var field = element.CreateField();
        field.FieldNo = fieldNo;
        field.Type = type;
        field.EnabledDisabledBy = enabledBy;
        return field;
    }

    /// <summary>A flag "1" with group 10 / element 10: a yes/no switch 10 and a text field 11 it enables.</summary>
    private static (WindowCache Window, GroupCache Group, FieldCache Switch, FieldCache Dependent) Definition()
    {
        var window = new WindowCache("Room", true);
        var flag = window.CreateFlag();
        flag.FlagNo = "1";
        var group = flag.CreateGroup();
        group.GroupNo = "10";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "10";
        var switchField = AddField(element, "10", FieldDataType.Boolean);
        var dependent = AddField(element, "11", FieldDataType.Text, "10", "10", "10");
        return (window, group, switchField, dependent);
    }

    [Fact]
    public void A_copied_group_links_its_fields_to_the_copied_switch_once_it_has_its_number()
    {
        var (window, group, _, dependent) = Definition();
        var manager = new EnableDisableManager("rfp_group", "rfp_group_element", "rfp_field");

        var copy = (GroupCache)group.CopyCache(2, manager);
        copy.GroupNo = group.Flag.GetAvailableGroupNo(copy);

        Assert.True(manager.UpdateEnableDisabledByValues());
        var copiedDependent = window.GetField("1", "11", "10", "11");
        Assert.Equal(new[] { "10", "10", "11" }, copiedDependent.EnabledDisabledBy);
        Assert.Equal(window.GetField("1", "11", "10", "10").No, copiedDependent.EnabledDisabledByNo);
        Assert.Equal(new[] { "10", "10", "10" }, dependent.EnabledDisabledBy);
        Assert.False(manager.UpdateEnableDisabledByValues());
    }

    [Fact]
    public void A_moved_switch_takes_its_links_along_and_drops_them_when_it_leaves_the_flag()
    {
        var (window, group, switchField, dependent) = Definition();
        var manager = new EnableDisableManager("rfp_group", "rfp_group_element", "rfp_field");
        var otherElement = group.CreateGroupElement();
        otherElement.GroupElementNo = "20";

        switchField.SetNewParent(otherElement, manager);
        var moved = (MovedField)manager.MovedDynDataCache;
        Assert.Equal(new[] { "1", "10", "20", "10", "1", "10", "10", "10" }, moved.UpdateSqlQueryParams);
        Assert.StartsWith("UPDATE rfp_field SET", moved.UpdateSqlQuery);
        Assert.True(manager.UpdateEnableDisabledByValues());
        Assert.Equal(new[] { "10", "20", "10" }, dependent.EnabledDisabledBy);

        var otherFlag = window.CreateFlag();
        otherFlag.FlagNo = "2";
        var farElement = otherFlag.CreateGroup().CreateGroupElement();
        farElement.Group.GroupNo = "10";
        farElement.GroupElementNo = "10";
        switchField.SetNewParent(farElement, manager);
        manager.UpdateEnableDisabledByValues();
        Assert.Empty(dependent.EnabledDisabledBy);
    }

    [Fact]
    public void The_data_sheet_definition_is_read_from_its_tables_with_the_field_types_decoded()
    {
        var settings = new RDSCacheSettings();
        using var connection = TestDatabase.Open();
        using (var insert = connection.CreateCommand())
        {
            insert.CommandText =
                "INSERT INTO rfp_flag (flag_no, name) VALUES ('1', 'Room');" +
                "INSERT INTO rfp_group (flag_no, group_no, group_label) VALUES ('1', '10', 'Walls');" +
                "INSERT INTO rfp_group_element (flag_no, group_no, group_element_no) VALUES ('1', '10', '10');" +
                "INSERT INTO rfp_field (flag_no, group_no, group_element_no, field_no, type, disabled_by) VALUES " +
                "('1', '10', '10', '10', 'l', '{}'), ('1', '10', '10', '11', 'X', '{10,10,10}');";
            insert.ExecuteNonQuery();
        }

        try
        {
            foreach (var query in new[] { settings.FlagQuery, settings.GroupQuery, settings.GroupElementQuery })
            {
                using var command = connection.CreateCommand();
                command.CommandText = query;
                using var reader = command.ExecuteReader();
                Assert.True(reader.Read());
                if (query == settings.FlagQuery)
                {
                    Assert.True(reader.GetBoolean(reader.GetOrdinal("enable")));
                }
            }

            using var fields = connection.CreateCommand();
            fields.CommandText = settings.FieldQuery;
            using var rows = fields.ExecuteReader();
            var types = new List<FieldDataType>();
            while (rows.Read())
            {
                types.Add(FieldDataTypeHelper.GetFieldDataType(rows.GetString(rows.GetOrdinal("type"))));
            }

            Assert.Equal(new[] { FieldDataType.LOGICFIELD, FieldDataType.TEXTAREA }, types);
            Assert.Equal("l", FieldDataTypeHelper.GetFieldDatabaseValue(FieldDataType.Boolean));
            Assert.Equal(FieldDataType.Unknown, FieldDataTypeHelper.GetFieldDataType("L"));
        }
        finally
        {
            using var cleanup = connection.CreateCommand();
            cleanup.CommandText = "DELETE FROM rfp_flag WHERE flag_no = '1'";
            cleanup.ExecuteNonQuery();
        }
    }

    [Fact]
    public void The_layout_editor_pastes_a_copied_element_into_a_group_but_refuses_a_field_there()
    {
        var (_, group, switchField, _) = Definition();
        var manager = new EnableDisableManager("rfp_group", "rfp_group_element", "rfp_field");
        var otherGroup = group.Flag.CreateGroup();

        var pasted = (GroupElementCache)otherGroup.PasteCache(Assert.Single(group.GroupElements), manager);

        Assert.Same(otherGroup, pasted.Group);
        Assert.Equal(2, pasted.Fields.Count);
        Assert.Null(otherGroup.PasteCache(switchField, manager));
        Assert.Single(otherGroup.GroupElements);
    }

    [Fact]
    public void The_layout_editor_moves_an_element_before_its_sibling_or_to_the_end()
    {
        var (_, group, _, _) = Definition();
        var first = Assert.Single(group.GroupElements);
        var second = group.CreateGroupElement();
        var third = group.CreateGroupElement();

        group.MoveChildBefore(third, first);
        Assert.Equal(new[] { third, first, second }, group.GroupElements);

        group.MoveChildBefore(third, null);
        Assert.Equal(new[] { first, second, third }, group.GroupElements);
    }

    /// <summary>
    /// The layout editor's group pane writes every bound value back (label, help text,
    /// column, row, frame, template); the cache manager saves a group only when it has changed.
    /// </summary>
    [Fact]
    public void A_group_renamed_in_the_layout_editor_stays_changed_when_the_pane_writes_back_its_unchanged_frame()
    {
        var (_, group, _, _) = Definition();
        group.ResetHasChanged();

        group.Label = "Walls";
        group.HelpText = group.HelpText;
        group.ColumnPosition = group.ColumnPosition;
        group.RowPosition = group.RowPosition;
        group.IsFramed = group.IsFramed;
        group.Template = group.Template;

        Assert.True(group.HasChanged);
    }
}
