namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// A column bound to a property path of the row objects. It starts shown, at its default
    /// position and width.
    /// </summary>
    public class GridListColumnDefinition : IGridListViewColumnDefinition
    {
        private int? width;

        public GridListColumnDefinition(string stringId, string label)
        {
            StringId = stringId;
            Label = label;
            BindingPath = stringId;
            IncludeOption = ListViewColumnIncludeOption.INCLUDED;
            IsIncluded = true;
        }

        public string StringId { get; }

        public string Name => StringId;

        public string Label { get; }

        public string BindingPath { get; set; }

        public string ObjectPath { get; set; }

        public bool HasObjectPath => !string.IsNullOrEmpty(ObjectPath);

        public string MethodName { get; set; }

        public object[] MethodParameter { get; set; }

        public ListViewColumnDataFormat DataFormat { get; set; }

        public string GroupName { get; set; }

        public string HelpText { get; set; }

        public int DefaultPosition { get; set; }

        public int CurrentPosition { get; set; }

        public ListViewColumnIncludeOption IncludeOption { get; set; }

        public bool IsIncluded { get; set; }

        public int DefaultWidth { get; set; }

        /// <summary>
        /// The default width until a width is set.
        /// </summary>
        public int Width
        {
            get => width ?? DefaultWidth;
            set => width = value;
        }

        public override string ToString() => StringId;
    }
}
