namespace Integration.Concepts.Syncing.Helpers
{
    /// <summary>
    /// The text that names a database item in sync messages.
    /// </summary>
    public static class InternalLabelProvider
    {
        public static string Get(object item)
        {
            return item == null ? string.Empty : item.ToString();
        }
    }
}
