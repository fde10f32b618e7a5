/*
 * Supplies the SQL that loads the four levels of a dynamic layout from the tdb_ tables, together
 * with two fixed option flags for this layout.
 */
namespace Domain.DynGui
{
    public class MidafenCacheSettings : IDynCacheSettings
    {
        public MidafenCacheSettings()
        {
            // Each flag row gets a constant true enable column, and each query orders by its key
            // columns from the outermost level to the innermost.
            FlagQuery = "SELECT *, true AS enable FROM tdb_flag " +
                           "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM tdb_group " +
                            "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM tdb_group_element " +
                                   "ORDER BY flag_no, group_no, group_element_no";
            // Fields are read through an explicit column list, so other columns of the table are
            // not loaded.
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                            "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                            "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type " +
                              "FROM tdb_field " +
                                  "ORDER BY flag_no, group_no, group_element_no, field_no";
        }

        
        public string FlagQuery { get; } 

        public string GroupQuery { get; }

        public string GroupElementQuery { get; }

        public string FieldQuery { get; }

        /// <summary>
        /// This layout uses placement but not element types.
        /// </summary>
        public bool UsePlacement => true;

        public bool ContainsElementType => false;
    }
}
