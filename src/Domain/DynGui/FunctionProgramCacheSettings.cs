namespace Domain.DynGui
{
    /// <summary>DynGuiCache settings</summary>
    public class FunctionProgramCacheSettings : IDynCacheSettings
    {
        /// <summary>Initializes a new instance of the <see cref="FunctionProgramCacheSettings" /> class.</summary>
        public FunctionProgramCacheSettings()
        {
            // The flag table is not read for an enabled state. Every row is given enable = true
            // here.
            FlagQuery = "SELECT *, true AS enable FROM function_program_flag ORDER BY flag_no";
            GroupQuery = "SELECT * FROM function_program_group ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM function_program_group_element ORDER BY flag_no, group_no, group_element_no";
            // Columns are listed by name, so the query stays stable if columns are added to the
            // table later.
            FieldQuery = @"SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type FROM function_program_field ORDER BY flag_no, group_no, group_element_no, field_no";
        }

        /// <summary>Gets the flag query</summary>
        public string FlagQuery { get; }

        ///<summary>Gets the group query</summary>
        public string GroupQuery { get; }

        ///<summary>Gets the group element query</summary>
        public string GroupElementQuery { get; }

        ///<summary>Gets the field query</summary>
        public string FieldQuery { get; }

        /// <summary>Gets a value indicating whether to use the placement information</summary>
        /// <value><c>true</c> if placement information is used; otherwise, <c>false</c>.</value>
        public bool UsePlacement => true;

        /// <summary>Gets a value indicating whether the columns: group_element_no, element_type and placement are neccesary or not depending on the case study</summary>
        /// <value><c>true</c> if neccesay; otherwise <c>false</c></value>
        public bool ContainsElementType => false;
    }
}
