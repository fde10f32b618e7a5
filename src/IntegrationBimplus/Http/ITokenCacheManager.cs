/*
 * Cache of Bimplus connection info keyed by server and user id, with clearing of one entry or all
 * entries.
 */
using System;

namespace Integration.Bimplus.Http
{
  public interface ITokenCacheManager
  {
    bool TryGetToken(Uri server, string userId, out BimplusConnectionInfo connectionInfo);
    void AddOrUpdateToken(Uri server, string userId, BimplusConnectionInfo connectionInfo);
    void ClearToken(Uri server, string userId);
    void Clear();
  }
}
