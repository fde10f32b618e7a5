namespace Infrastructure.Types
{
    /// <summary>
    /// Whether a list or tree control virtualizes its items (makes only the visible ones).
    /// </summary>
    public enum UseVirtualization
    {
        No,
        Yes
    }
}
