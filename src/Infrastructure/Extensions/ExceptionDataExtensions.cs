using System;
using System.Linq;

namespace Infrastructure.Extensions
{
    public static class ExceptionDataExtensions
    {
        /// <summary>
        /// The entries of <see cref="Exception.Data"/> as "key: value", joined by "; "; empty when there are none.
        /// </summary>
        public static string JoinExceptionCustomData(this Exception exception)
        {
            return string.Join("; ", exception.Data.Keys.Cast<object>().Select(key => $"{key}: {exception.Data[key]}"));
        }
    }
}
