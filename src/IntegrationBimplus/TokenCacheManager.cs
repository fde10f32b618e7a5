/*
 * Keeps connection info in memory, keyed by server with case ignored, so each server has at most
 * one entry.
 */
using Infrastructure.Caching;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Integration.Bimplus
{
    internal class TokenCacheManager: ITokenCacheManager
    {
        private readonly NamedCache<string,BimplusConnectionInfo> cache = 
            new NamedCache<string,BimplusConnectionInfo>(StringComparer.OrdinalIgnoreCase);
        public void AddOrUpdateToken(BimplusConnectionInfo connectionInfo)
        {
            var key = connectionInfo.Server;
            // Removing the entry first lets the add succeed when the server already has one, so
            // the newest info replaces the old.
            cache.TryRemove(key);
            cache.TryAdd(key, connectionInfo);
        }

        public bool TryGetToken(string server, out BimplusConnectionInfo connectionInfo)
        {
            if(cache.TryGetValue(server, out connectionInfo))
            {
                return true;
            }

            return false;
        }

        public void Clear()
        {
            cache.Clear();
        }
    }
}
