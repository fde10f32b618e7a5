namespace Desktop.Common.Property
{
    /// <summary>An edit or delete about to happen; a handler sets <see cref="Cancel"/> to stop it.</summary>
    public class OperationInfo
    {
        public bool Cancel { get; set; }
    }
}
