namespace Frontend.Infrastructure.Progress
{
    public enum ProgressMessageType
    {
        Information,
        Error
    }
}
