using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Infrastructure
{
    /// <summary>
    /// Small helpers: value conversion, object arrays (the legacy code's value lists) and the
    /// PostgreSQL password hash.
    /// </summary>
    public static class Utils
    {
        /// <summary> The value as <typeparamref name="T"/> (see <see cref="DataConverter.ToType{T}"/>). </summary>
        public static T ConvertTo<T>(object value)
        {
            return value.ToType<T>();
        }

        /// <summary> Whether the arrays hold equal elements in the same order; nested arrays are compared the same way. </summary>
        public static bool CompareObjectArrays(object[] first, object[] second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }

            return first.Length == second.Length
                && first.Zip(second, (a, b) => a is object[] nestedA && b is object[] nestedB ? CompareObjectArrays(nestedA, nestedB) : Equals(a, b)).All(equal => equal);
        }

        /// <summary> A copy of the list as an array; nested arrays are copied too. </summary>
        public static object[] CloneObjectArray(IList<object> source)
        {
            return source?.Select(item => item is object[] nested ? CloneObjectArray(nested) : item).ToArray();
        }

        /// <summary>
        /// The password hash PostgreSQL keeps for a user with md5 authentication: "md5" and the
        /// hexadecimal MD5 of the password followed by the user name.
        /// </summary>
        public static string UsernameAndPasswordMd5(string userName, string password)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(password + userName));
            return "md5" + string.Concat(hash.Select(b => b.ToString("x2")));
        }
    }
}
