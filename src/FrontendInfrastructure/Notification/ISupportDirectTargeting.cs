using System;

namespace Frontend.Infrastructure.Notification
{
    /// <summary>A handler of a scope's events that names the type it is reached by.</summary>
    public interface ISupportDirectTargeting
    {
        Type GetOwnerType();
    }
}
