/*
 * Supplies the SQL that loads a dynamic layout from the system_ tables, with each level ordered by
 * its key columns. Every flag row is enabled by a constant column, and the layout uses neither
 * placement nor element types.
 */
namespace Domain.DynGui
{
    public class SystemCacheSettings : IDynCacheSettings
    {
        public SystemCacheSettings()
        {
            // Each flag row gets a constant true enable column.
            FlagQuery = "SELECT *, true AS enable FROM system_flag " +
                           "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM system_group " +
                            "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM system_group_element " +
                                   "ORDER BY flag_no, group_no, group_element_no";
            // Fields use an explicit column list, so other columns of system_field are not loaded.
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                            "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                            "read_only, ifc_propertyset_name, ifc_property_name,width, height, owner_alignment, guid, data_type " +
                                "FROM system_field " +
                                    "ORDER BY flag_no, group_no, group_element_no, field_no";
        }

        /// <summary>
        /// The setters are private, so only this class can assign the queries, and it does so in
        /// the constructor.
        /// </summary>
        public string FlagQuery { get; private set; }

        public string GroupQuery { get; private set; }

        public string GroupElementQuery { get; private set; }

        public string FieldQuery { get; private set; }

        public bool UsePlacement => false;

        public bool ContainsElementType => false;
    }
}
