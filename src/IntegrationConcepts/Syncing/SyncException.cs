/*
 * Exception for sync failures, derived from GaltenixBaseException; the parameterless constructor
 * supplies a default message.
 */
using System;
using Infrastructure.Exceptions;

namespace Integration.Concepts.Syncing
{
    public class SyncException : GaltenixBaseException
    {
        public SyncException() : this("Unspecified SyncException")
        {
        }

        public SyncException(string message) : base(message)
        {
        }

        public SyncException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
