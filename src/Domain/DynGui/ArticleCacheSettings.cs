namespace Domain.DynGui
{
    /// <summary>
    /// Loads the whole article layout: the elements of the article type ("T") and those filled in
    /// per occurrence ("I"), each with its element type.
    /// </summary>
    public class ArticleCacheSettings : IDynCacheSettings
    {
        public ArticleCacheSettings()
            : this(null)
        {
        }

        /// <summary>
        /// With an element type ("T" or "I") only the group elements of that type and their fields
        /// are loaded; flags and groups are always loaded.
        /// </summary>
        protected ArticleCacheSettings(string elementType)
        {
            var elementFilter = elementType == null ? string.Empty : "WHERE element_type = '" + elementType + "' ";
            FlagQuery = "SELECT *, TRUE AS enable FROM article_flag " +
                        "ORDER BY flag_no";
            GroupQuery = "SELECT * FROM article_group " +
                         "ORDER BY flag_no, group_no";
            GroupElementQuery = "SELECT * FROM article_group_element " + elementFilter +
                                "ORDER BY flag_no, group_no, group_element_no";
            FieldQuery = "SELECT field_no, group_element_no, group_no, flag_no, description, type, default_num, default_logic, default_char, " +
                         "data_enum, disabled_by, gui_num, gui_logic, gui_char, is_gui, field_label, field_position, field_label_show, " +
                         "read_only, ifc_propertyset_name, ifc_property_name, width, height, owner_alignment, guid, data_type " +
                            "FROM article_field JOIN article_group_element USING (flag_no, group_no, group_element_no) " + elementFilter +
                                "ORDER BY flag_no, group_no, group_element_no, field_no";
        }

        public string FlagQuery { get; }

        public string GroupQuery { get; }

        public string GroupElementQuery { get; }

        public string FieldQuery { get; }

        public bool UsePlacement => false;

        public bool ContainsElementType => true;
    }

    /// <summary>The article layout of the article type: its "T" elements.</summary>
    public class ArticleTypeCacheSettings : ArticleCacheSettings
    {
        public ArticleTypeCacheSettings()
            : base("T")
        {
        }
    }

    /// <summary>The article layout filled in per occurrence (instance): its "I" elements.</summary>
    public class ArticleInstanceCacheSettings : ArticleCacheSettings
    {
        public ArticleInstanceCacheSettings()
            : base("I")
        {
        }
    }
}
