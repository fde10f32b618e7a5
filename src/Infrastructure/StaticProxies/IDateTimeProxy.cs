using System;

namespace Infrastructure.StaticProxies
{
    /// <summary>
    /// The clock, handed in so that code reading the time can be given another.
    /// </summary>
    public interface IDateTimeProxy
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }
    }

    /// <summary>
    /// The system clock.
    /// </summary>
    public sealed class DateTimeProxy : IDateTimeProxy
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;
    }
}
