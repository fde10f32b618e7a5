namespace Frontend.Infrastructure.Analytics
{
    public interface IAnalyticsTracking
    {
        void Initialize();
    }
}
