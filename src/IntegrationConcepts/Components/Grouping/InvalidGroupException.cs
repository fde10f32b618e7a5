namespace Integration.Concepts.Components.Grouping
{
    using System;

    /// <summary>
    /// Exception thrown when the grouping condition is invalid.
    /// </summary>
    public class InvalidGroupException : Exception
    {
        /// <summary>
        /// Ctor accepting message for reporting purposes.
        /// </summary>
        public InvalidGroupException(string message) : base(message) { }
    }
}
