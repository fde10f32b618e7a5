using System.Data.Common;

namespace Infrastructure.Data.Errors
{
    /// <summary>
    /// A database error as the program handles it: its kind, its texts, whether trying again may
    /// succeed, and the exception it came as.
    /// </summary>
    public interface IDbError
    {
        DbErrorCode ErrorCode { get; }

        IErrorDescription ErrorDescription { get; }

        bool IsTransient { get; }

        DbException Exception { get; }
    }
}
