namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// A column of a grid list: the id it is stored under, its header, the path of the value it
    /// shows on a row (or the method called on the object at ObjectPath), its format and width.
    /// </summary>
    public interface IGridListViewColumnDefinition : IGridAttributeDefinition
    {
        string StringId { get; }

        string Label { get; }

        string BindingPath { get; }

        string ObjectPath { get; }

        bool HasObjectPath { get; }

        string MethodName { get; }

        object[] MethodParameter { get; }

        ListViewColumnDataFormat DataFormat { get; set; }

        int DefaultWidth { get; set; }

        int Width { get; set; }
    }
}
