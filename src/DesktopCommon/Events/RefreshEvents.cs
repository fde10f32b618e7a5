namespace Desktop.Common.Events
{
    /// <summary>
    /// Published after articles were changed in bulk (import, new child article); lists showing
    /// articles reload on it.
    /// </summary>
    public sealed class RefreshArticlesEvent
    {
    }

    /// <summary>
    /// Published after room templates were imported or updated; lists showing room templates
    /// reload on it.
    /// </summary>
    public sealed class RefreshRoomTemplatesEvent
    {
    }

    /// <summary>
    /// Published after rooms were changed in bulk (synchronised with an external source); lists
    /// showing rooms reload on it.
    /// </summary>
    public sealed class RefreshRoomsEvent
    {
    }
}
