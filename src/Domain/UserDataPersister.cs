/*
 * Changes a password by passing a change_pw database call, with the new password bound as a
 * parameter, to the injected SQL executer.
 */
using Infrastructure.Data;

namespace Domain
{
    public class UserDataPersister : IUserDataPersister
    {
        private readonly ISqlExecuter sqlExecuter;

        public UserDataPersister(ISqlExecuter sqlExecuter)
        {
            this.sqlExecuter = sqlExecuter;
        }

        public bool ChangePassword(string newPassword)
        {
            // The dictionary key "pw" fills the :pw placeholder, and the executer's bool is
            // returned unchanged.
            return sqlExecuter.ExecuteNonQuery("SELECT change_pw(:pw)", new ParamDictionary { ["pw"] = newPassword });
        }
    }
}
