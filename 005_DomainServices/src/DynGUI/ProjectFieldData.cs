namespace Domain.Services.DynGUI
{
    using Domain.DynGui;

    using Infrastructure.DynGUI;

    /// <summary>
    /// A function-programme field of a project over its stored row: text, numbers and yes/no go
    /// to their own column of the row.
    /// </summary>
    public class ProjectFieldData : IDynamicFieldData
    {
        private readonly FunctionProgramDataProject data;

        public ProjectFieldData(FieldCache fieldCache, FunctionProgramDataProject data)
        {
            this.data = data;
            this.Label = fieldCache.Label;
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
                if (this.data.TextValue != null)
                {
                    return this.data.TextValue;
                }

                return this.data.NumericValue != 0 ? this.data.NumericValue : this.data.LogicValue;
            }
            set
            {
                switch (value)
                {
                    case decimal number:
                        this.data.NumericValue = number;
                        break;
                    case bool logic:
                        this.data.LogicValue = logic;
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
