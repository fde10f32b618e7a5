/*
 * A SyncException subtype whose three constructors each pass a message, and optionally an inner
 * exception, to the base class.
 */
using System;

namespace Integration.Concepts.Syncing {

    public class SyncUserException : SyncException {

        /// <summary>
        /// Passes a fixed default message through the one-argument constructor.
        /// </summary>
        public SyncUserException() : this("Unspecified SyncUserException") {

        }

        public SyncUserException(string message) : base(message) {

        }

        public SyncUserException(string message, Exception innerException) : base(message, innerException) {

        }
    }
}
