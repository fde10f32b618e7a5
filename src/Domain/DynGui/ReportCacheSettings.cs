/*
 * Supplies the SQL that loads a dynamic layout from the report_ tables, with each level ordered by
 * its key columns. Every flag row is enabled by a constant column, and the layout uses neither
 * placement nor element types.
 */
namespace Domain.DynGui
{
    public class ReportCacheSettings : IDynCacheSettings
    {
        public ReportCacheSettings()
        {
            // The constant TRUE enable column marks every report flag row as enabled.
            FlagQuery = "SELECT *, TRUE AS enable FROM report_flag " +
                           "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM report_group " +
                            "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM report_group_element " +
                                   "ORDER BY flag_no, group_no, group_element_no";
            // Fields use an explicit column list, so other columns of report_field are not loaded.
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                            "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                            "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid,data_type " +
                               "FROM report_field " +
                                   "ORDER BY flag_no, group_no, group_element_no, field_no";
        }

        
        public string FlagQuery { get; } 

        public string GroupQuery { get; }

        public string GroupElementQuery { get; }

        public string FieldQuery { get; }

        public bool UsePlacement => false;

        public bool ContainsElementType => false;
    }
}
