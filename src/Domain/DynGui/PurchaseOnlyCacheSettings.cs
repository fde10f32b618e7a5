/*
 * Supplies the SQL for the purchase_ layout tables, limited to flags whose placement does not
 * start with "consignation". Groups, elements and fields that belong to those flags are left out
 * as well, so every level sees the same set of flags.
 */
namespace Domain.DynGui
{
    public class PurchaseOnlyCacheSettings : IDynCacheSettings
    {
        public PurchaseOnlyCacheSettings()
        {
            // ILIKE makes the match case-insensitive, so a placement starting with "consignation"
            // in any letter case is excluded; a NULL placement also fails the NOT ILIKE test and
            // is left out.
            FlagQuery = "SELECT *, TRUE AS enable FROM purchase_flag WHERE placement NOT ILIKE 'consignation%' " +
                        "ORDER BY flag_no";
            // The lower tables carry only flag_no, so each joins purchase_flag USING (flag_no) to
            // apply the same filter; USING merges the two flag_no columns into one, and SELECT *
            // returns the flag's other columns too.
            GroupQuery = "SELECT * FROM purchase_group JOIN purchase_flag flag USING (flag_no) WHERE flag.placement NOT ILIKE 'consignation%' " +
                         "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM purchase_group_element JOIN purchase_flag flag USING (flag_no) WHERE flag.placement NOT ILIKE 'consignation%' " +
                                "ORDER BY flag_no, group_no, group_element_no";
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                         "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                         "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type " +
                            "FROM purchase_field JOIN purchase_flag flag USING (flag_no) " +
                                "WHERE flag.placement NOT ILIKE 'consignation%' " +
                                    "ORDER BY flag_no, group_no, group_element_no, field_no";
            // These options are fixed in the constructor: element types off, placement on.
            ContainsElementType = false;
            UsePlacement = true;
        }

        public string FlagQuery { get; }

        public string GroupQuery { get; }

        public string GroupElementQuery { get; }

        public string FieldQuery { get; }

        public bool UsePlacement { get; }

        public bool ContainsElementType { get; }
    }
}
