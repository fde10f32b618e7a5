/*
 * Sorts WebExceptionStatus values into connection problems and server problems, such as protocol
 * and trust errors. Both checks are plain set lookups, and no status appears in both sets. A
 * status in neither set, such as Success, makes both methods return false, so callers can treat it
 * as neither kind.
 */
using System.Collections.Generic;
using System.Net;

namespace Desktop.Common.Exceptions
{
    public static class WebStatusCodes
    {
        /// <summary>
        /// Pending, RequestCanceled and UnknownError are also listed here, so those count as
        /// connection problems.
        /// </summary>
        private static readonly ISet<WebExceptionStatus> ConnectionIssueStatusCodes = new HashSet<WebExceptionStatus> {
            WebExceptionStatus.NameResolutionFailure,
            WebExceptionStatus.ConnectFailure,
            WebExceptionStatus.ReceiveFailure,
            WebExceptionStatus.SendFailure,
            WebExceptionStatus.PipelineFailure,
            WebExceptionStatus.RequestCanceled,
            WebExceptionStatus.ConnectionClosed,
            WebExceptionStatus.SecureChannelFailure,
            WebExceptionStatus.KeepAliveFailure,
            WebExceptionStatus.Pending,
            WebExceptionStatus.Timeout,
            WebExceptionStatus.ProxyNameResolutionFailure,
            WebExceptionStatus.UnknownError
        };

        public static bool IsConnectionIssue(WebExceptionStatus statusCode)
        {
            return ConnectionIssueStatusCodes.Contains(statusCode);
        }

        /// <summary>
        /// Protocol, trust, cache and proxy refusals are grouped here as server-side problems.
        /// </summary>
        private static readonly ISet<WebExceptionStatus> ServerIssueStatusCodes = new HashSet<WebExceptionStatus> {
            WebExceptionStatus.ProtocolError,
            WebExceptionStatus.TrustFailure,
            WebExceptionStatus.ServerProtocolViolation,
            WebExceptionStatus.MessageLengthLimitExceeded,
            WebExceptionStatus.CacheEntryNotFound,
            WebExceptionStatus.RequestProhibitedByCachePolicy,
            WebExceptionStatus.RequestProhibitedByProxy
        };

        public static bool IsServerIssue(WebExceptionStatus statusCode)
        {
            return ServerIssueStatusCodes.Contains(statusCode);
        }
    }
}
