namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// How a grid list column shows its values (and how an export writes them). Locale is the
    /// plain text form, the default.
    /// </summary>
    public enum ListViewColumnDataFormat
    {
        Locale,
        Integer,
        Number,
        Currency,
        Price,
        Date,
        DateTime,
        Color,
        Symbol,
        ColoredSquare,
        Image,
        ImageId
    }
}
