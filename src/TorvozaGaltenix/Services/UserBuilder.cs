using System;
using System.Security;
using Domain;
using Infrastructure.Data;

namespace Torvoza.Galtenix.Services
{
    /// <summary>Loads the user who signed in, with the rights the database gives the user.</summary>
    public class UserBuilder
    {
        private readonly Func<UserDataReader> createReader;

        public UserBuilder(Func<UserDataReader> createReader)
        {
            this.createReader = createReader;
        }

        /// <summary>
        /// Null when the user may not work in this database. The password was checked by the
        /// connection (or the token) already; it is not read here.
        /// </summary>
        public User LoadUser(string userName, SecureString password, ISqlExecuter executer)
        {
            return createReader().Read(userName);
        }
    }
}
