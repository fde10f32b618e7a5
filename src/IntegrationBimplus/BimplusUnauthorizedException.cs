/*
 * Signals a Bimplus authorization failure as a serializable BimplusException subtype, and the
 * parameterless constructor supplies a fixed default message.
 */
using System;

namespace Integration.Bimplus
{
    [Serializable]
    public class BimplusUnauthorizedException : BimplusException
    {
        public BimplusUnauthorizedException(string message) : base(message)
        {

        }

        public BimplusUnauthorizedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public BimplusUnauthorizedException() : base("Bimplus: Not authorized")
        {
        }
    }
}
