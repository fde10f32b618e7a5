namespace Desktop.Common.Commands
{
    /// <summary>
    /// A permission a command needs whatever is selected (the user's rights): a command whose
    /// checks are not all met cannot execute.
    /// </summary>
    public interface IStaticPermissionCheck
    {
        bool IsFulfilled();
    }
}
