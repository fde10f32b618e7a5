namespace Domain.Services.Filter
{
    /// <summary>
    /// A search over a list or tree of items, handed to the view that runs it (external search
    /// requests, search titles of panes).
    /// </summary>
    public interface ISearch
    {
    }
}
