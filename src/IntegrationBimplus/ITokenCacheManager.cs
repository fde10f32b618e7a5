/*
 * Declares a store that holds one connection info per server string, where an update replaces any
 * earlier entry.
 */
namespace Integration.Bimplus
{
    internal interface ITokenCacheManager
    {
        bool TryGetToken(string server, out BimplusConnectionInfo connectionInfo);
        void AddOrUpdateToken(BimplusConnectionInfo connectionInfo);
        void Clear();
    }
}
