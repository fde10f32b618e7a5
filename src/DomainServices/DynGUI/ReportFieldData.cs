/*
 * Holds one report field as a plain value. Identity, label and data type come from the field
 * definition. Read-only, mark type and tooltip are fixed as editable, unmarked and empty.
 */
namespace Domain.Services.DynGUI
{
    using Domain.DynGui;

    using Infrastructure.DynGUI;

    public class ReportFieldData : IDynamicFieldData
    {
        public ReportFieldData(FieldCache fieldCache)
        {
            this.FlagNo = fieldCache.FlagNo;
            this.GroupNo = fieldCache.GroupNo;
            this.GroupElementNo = fieldCache.GroupElementNo;
            this.FieldNo = fieldCache.FieldNo;
            this.ReadOnly = false;
            this.Label = fieldCache.Label;
            this.MarkType = MarkType.None;
            this.ToolTipText = string.Empty;
            // FieldType keeps the database spelling of the type, while FieldDataType keeps the
            // enum value itself.
            this.FieldType = Infrastructure.FieldDataTypeHelper.GetFieldDatabaseValue(fieldCache.Type);
            this.FieldDataType = fieldCache.Type;
            // Starts with no value and no overwritten value; of these, only ValueAsObject can
            // change afterwards.
            this.ValueAsObject = null;
            this.OverwrittenValueAsObject = null;
        }

        public string FlagNo { get; }

        public string GroupNo { get; }

        public string GroupElementNo { get; }

        public string FieldNo { get; }

        public bool ReadOnly { get; }

        public string Label { get; }

        public MarkType MarkType { get; }

        public string ToolTipText { get; }

        public string FieldType { get; }

        public object ValueAsObject { get; set; }

        public object OverwrittenValueAsObject { get; }

        protected Infrastructure.FieldDataType FieldDataType { get; set; }

        public void Revert()
        {
        }
    }
}
