/*
 * Supplies the SQL that loads a dynamic layout from the rfp_ tables, with each level ordered by
 * its key columns. It also states that this layout uses neither placement nor element types.
 */
namespace Domain.DynGui
{
    public class RDSCacheSettings : IDynCacheSettings
    {
        public RDSCacheSettings()
        {
            // Unlike the other settings, enable is not constant here: the database function
            // can_access_this_rfp_flag is called with each row's flag_no.
            FlagQuery = "SELECT *, can_access_this_rfp_flag(flag_no) AS enable FROM rfp_flag " +
                           "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM rfp_group " +
                            "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM rfp_group_element " +
                                   "ORDER BY flag_no, group_no, group_element_no";
            // Fields use an explicit column list, so other columns of rfp_field are not loaded.
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                            "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                            "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type " +
                              "FROM rfp_field " +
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
