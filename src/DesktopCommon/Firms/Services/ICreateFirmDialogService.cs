namespace Desktop.Common.Firms.Services
{
    /// <summary>
    /// The dialog that creates a firm (supplier or manufacturer), taken by the product commands;
    /// no first-commit file calls a member of it.
    /// </summary>
    public interface ICreateFirmDialogService
    {
    }

    /// <summary>The program's <see cref="ICreateFirmDialogService"/>.</summary>
    public class CreateFirmDialogService : ICreateFirmDialogService
    {
    }
}
