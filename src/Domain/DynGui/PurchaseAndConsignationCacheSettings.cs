/*
 * Supplies the SQL that loads the purchase_ layout tables in full, with no filter on placement, so
 * flags of every placement are included, consignation ones as well.
 */
namespace Domain.DynGui
{
    public class PurchaseAndConsignationCacheSettings : IDynCacheSettings
    {
        public PurchaseAndConsignationCacheSettings()
        {
            // Each flag row gets a constant TRUE enable column, and all queries order by their key
            // columns from flag down to field.
            FlagQuery = "SELECT *, TRUE AS enable FROM purchase_flag " +
                           "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM purchase_group " +
                            "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM purchase_group_element " +
                                   "ORDER BY flag_no, group_no, group_element_no";
            // Fields use an explicit column list, so other columns of purchase_field are not
            // loaded.
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                         "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                         "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type " +
                            "FROM purchase_field " +
                                "ORDER BY flag_no, group_no, group_element_no, field_no";
            // Both options are fixed here because the properties are get-only: placement on,
            // element types off.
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
