namespace Domain.DynGui
{
    /// <summary>
    /// Loads only the purchase definitions whose flag placement begins with "consignation": the
    /// counterpart of PurchaseOnlyCacheSettings.
    /// </summary>
    public class ConsignationOnlyCacheSettings : IDynCacheSettings
    {
        public ConsignationOnlyCacheSettings()
        {
            FlagQuery = "SELECT *, TRUE AS enable FROM purchase_flag WHERE placement ILIKE 'consignation%' " +
                        "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM purchase_group JOIN purchase_flag flag USING (flag_no) WHERE flag.placement ILIKE 'consignation%' " +
                         "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM purchase_group_element JOIN purchase_flag flag USING (flag_no) WHERE flag.placement ILIKE 'consignation%' " +
                                "ORDER BY flag_no, group_no, group_element_no";
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                         "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                         "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type " +
                            "FROM purchase_field JOIN purchase_flag flag USING (flag_no) " +
                                "WHERE flag.placement ILIKE 'consignation%' " +
                                    "ORDER BY flag_no, group_no, group_element_no, field_no";
        }

        public string FlagQuery { get; }

        public string GroupQuery { get; }

        public string GroupElementQuery { get; }

        public string FieldQuery { get; }

        public bool UsePlacement => true;

        public bool ContainsElementType => false;
    }
}
