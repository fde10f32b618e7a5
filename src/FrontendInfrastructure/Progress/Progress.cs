namespace Frontend.Infrastructure.Progress
{
    /// <summary>
    /// The latest value and message of a running operation.
    /// </summary>
    public sealed class Progress
    {
        public Progress(ProgressValue value, ProgressMessage message)
        {
            Value = value;
            Message = message;
        }

        public ProgressValue Value { get; }

        public ProgressMessage Message { get; }
    }
}
