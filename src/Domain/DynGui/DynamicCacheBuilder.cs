using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Infrastructure;
using Infrastructure.Data;

namespace Domain.DynGui
{
    /// <summary>
    /// Fills a WindowCache from the flag, group, group element and field queries of one
    /// IDynCacheSettings. Rows whose parent row is missing are left out.
    /// </summary>
    public class DynamicCacheBuilder
    {
        public WindowCache Build(WindowCache windowCache, ISqlExecuter executer, IDynCacheSettings settings)
        {
            var flags = new Dictionary<string, FlagCache>();
            foreach (DataRow row in Rows(executer, settings.FlagQuery))
            {
                var flag = new FlagCache(windowCache, Text(row, "name"), Text(row, "flag_no"), Logic(row, "enable"),
                    Number(row, "flag_position"), Text(row, "flag_template"));
                if (settings.UsePlacement)
                    flag.Placement = Text(row, "placement");
                flags[flag.FlagNo] = flag;
            }

            var groups = new Dictionary<(string, string), GroupCache>();
            foreach (DataRow row in Rows(executer, settings.GroupQuery))
            {
                if (!flags.TryGetValue(Text(row, "flag_no"), out var flag))
                    continue;
                var group = new GroupCache(flag, Text(row, "group_no"), Logic(row, "frame"), Text(row, "group_help_text"),
                    Text(row, "group_label"), Number(row, "pos_column"), Number(row, "pos_row"), Text(row, "group_template"));
                groups[(flag.FlagNo, group.GroupNo)] = group;
            }

            var elements = new Dictionary<(string, string, string), GroupElementCache>();
            foreach (DataRow row in Rows(executer, settings.GroupElementQuery))
            {
                if (!groups.TryGetValue((Text(row, "flag_no"), Text(row, "group_no")), out var group))
                    continue;
                var elementType = settings.ContainsElementType && Text(row, "element_type")?.Trim() == "I"
                    ? ElementType.Input
                    : ElementType.TypeOnly;
                var element = new GroupElementCache(group, Text(row, "group_element_no"), Text(row, "group_element_label"),
                    Text(row, "group_element_help_text"), Number(row, "group_element_position"), Text(row, "group_element_template"),
                    Number(row, "label_owner_alignment"), elementType);
                elements[(Text(row, "flag_no"), group.GroupNo, element.GroupElementNo)] = element;
            }

            foreach (DataRow row in Rows(executer, settings.FieldQuery))
            {
                if (!elements.TryGetValue((Text(row, "flag_no"), Text(row, "group_no"), Text(row, "group_element_no")), out var element))
                    continue;
                var field = new FieldCache(element, Text(row, "field_no"), Text(row, "description"),
                    FieldDataTypeHelper.GetFieldDataType(Text(row, "type")), Number(row, "default_num"), Logic(row, "default_logic"),
                    Text(row, "default_char"), TextArray(row, "data_enum").Cast<object>().ToArray(), TextArray(row, "disabled_by"),
                    Number(row, "gui_num"), Logic(row, "gui_logic"), Text(row, "gui_char"), Logic(row, "is_gui"), Logic(row, "read_only"),
                    Text(row, "field_label"), Number(row, "field_position"), Number(row, "field_label_show"), null,
                    Number(row, "width"), Number(row, "height"), Number(row, "owner_alignment"), Text(row, "guid"), Number(row, "data_type"));
                element.AddField(field);
            }

            // Children are added bottom-up, so each level is sorted once its rows are all in.
            foreach (var element in elements.Values)
                element.Group.AddGroupElement(element);
            foreach (var group in groups.Values)
                group.Flag.AddGroup(group);
            foreach (var flag in flags.Values)
                windowCache.AddFlag(flag);

            // What was read is the stored state: nothing is new or changed yet.
            foreach (var item in Walk(windowCache))
            {
                item.ResetIsNew();
                item.ResetHasChanged();
            }

            return windowCache;
        }

        private static IEnumerable<DynDataCache> Walk(DynDataCache item)
        {
            foreach (var child in item.Children)
            {
                yield return child;
                foreach (var grandChild in Walk(child))
                    yield return grandChild;
            }
        }

        private static List<DataRow> Rows(ISqlExecuter executer, string query)
        {
            using (var result = executer.ExecuteQuery(query))
                return result.ToList();
        }

        private static bool Has(DataRow row, string column) => row.Table.Columns.Contains(column) && row[column] != DBNull.Value;

        private static string Text(DataRow row, string column) => Has(row, column) ? Convert.ToString(row[column]) : null;

        private static int Number(DataRow row, string column) => Has(row, column) ? Convert.ToInt32(row[column]) : 0;

        private static bool Logic(DataRow row, string column) => Has(row, column) && Convert.ToBoolean(row[column]);

        private static string[] TextArray(DataRow row, string column) => Has(row, column) ? (string[])row[column] : Array.Empty<string>();
    }
}
