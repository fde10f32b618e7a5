/*
 * Defines a contract for changing a password, with the outcome returned as a bool.
 */
namespace Domain
{
    public interface IUserDataPersister
    {
        bool ChangePassword(string newPassword);
    }
}
