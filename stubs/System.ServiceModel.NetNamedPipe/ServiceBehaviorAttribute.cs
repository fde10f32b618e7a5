// Stands in for the server side of WCF (System.ServiceModel's ServiceBehaviorAttribute and
// InstanceContextMode; no registry here serves a service host for .NET): how ServiceHost makes
// service instances.
namespace System.ServiceModel
{
    public enum InstanceContextMode
    {
        PerSession,
        PerCall,
        Single
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; } = InstanceContextMode.PerSession;
    }
}
