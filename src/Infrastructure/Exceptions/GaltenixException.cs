using System;

namespace Infrastructure.Exceptions
{
    /// <summary>
    /// The base of the program's own exceptions.
    /// </summary>
    public class GaltenixBaseException : Exception
    {
        public GaltenixBaseException()
        {
        }

        public GaltenixBaseException(string message)
            : base(message)
        {
        }

        public GaltenixBaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// A value kept in <see cref="Exception.Data"/> under the key; the type's default when absent.
        /// </summary>
        protected T GetData<T>(string key)
        {
            return Data.Contains(key) ? (T)Data[key] : default;
        }

        protected void SetData<T>(T value, string key)
        {
            Data[key] = value;
        }
    }

    /// <summary>
    /// A failure the program reports with its message (e.g. a configuration it cannot use).
    /// </summary>
    public class GaltenixException : GaltenixBaseException
    {
        public GaltenixException(string message)
            : base(message)
        {
        }

        public GaltenixException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// An exception whose <see cref="UserMessage"/> is shown to the user instead of an error report.
    /// </summary>
    public interface IUserFriendlyException
    {
        string UserMessage { get; }
    }

    /// <summary>
    /// A user-friendly exception after which the program cannot go on: the message is shown and
    /// the program ends.
    /// </summary>
    public interface IUserFriendlyExitException
    {
        string UserMessage { get; }
    }
}
