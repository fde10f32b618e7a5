namespace Domain.Services.DynGUI
{
    using Domain.DynGui;

    using Infrastructure.DynGUI;

    /// <summary>
    /// A function-programme field of a project over its stored row: by the field's type its value
    /// is the row's text, numeric or logical column.
    /// </summary>
    public class ProjectFieldData : IDynamicFieldData
    {
        private readonly FunctionProgramDataProject data;
        private readonly Infrastructure.FieldDataType fieldDataType;

        public ProjectFieldData(FieldCache fieldCache, FunctionProgramDataProject data)
        {
            this.data = data;
            this.Label = fieldCache.Label;
            this.fieldDataType = fieldCache.Type;
            this.FieldType = Infrastructure.FieldDataTypeHelper.GetFieldDatabaseValue(fieldCache.Type);
        }

        public string FlagNo => this.data.FlagNo;

        public string GroupNo => this.data.GroupNo;

        public string GroupElementNo => this.data.GroupElementNo;

        public string FieldNo => this.data.FieldNo;

        public bool ReadOnly => false;

        public string Label { get; }

        public MarkType MarkType => MarkType.None;

        public string ToolTipText => string.Empty;

        public string FieldType { get; }

        public object ValueAsObject
        {
            get
            {
                switch (this.fieldDataType)
                {
                    case Infrastructure.FieldDataType.Boolean:
                        return this.data.LogicValue;
                    case Infrastructure.FieldDataType.Decimal:
                    case Infrastructure.FieldDataType.Float:
                    case Infrastructure.FieldDataType.Integer:
                        return this.data.NumericValue;
                    default:
                        return this.data.TextValue;
                }
            }
            set
            {
                switch (this.fieldDataType)
                {
                    case Infrastructure.FieldDataType.Boolean:
                        this.data.LogicValue = global::System.Convert.ToBoolean(value);
                        break;
                    case Infrastructure.FieldDataType.Decimal:
                    case Infrastructure.FieldDataType.Float:
                    case Infrastructure.FieldDataType.Integer:
                        this.data.NumericValue = global::System.Convert.ToDecimal(value);
                        break;
                    default:
                        this.data.TextValue = value?.ToString();
                        break;
                }
            }
        }

        public object OverwrittenValueAsObject => null;

        public void Revert()
        {
        }
    }
}
