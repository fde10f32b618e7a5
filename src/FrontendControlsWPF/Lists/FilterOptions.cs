namespace Frontend.Controls.WPF.Lists
{
    /// <summary>
    /// The options a list's filter is applied with, handed on with its <see cref="Infrastructure.ORM.DbFilter"/>
    /// when the list's items are read anew (an export from the database). No caller sets or reads
    /// an option yet.
    /// </summary>
    public class FilterOptions
    {
    }
}
