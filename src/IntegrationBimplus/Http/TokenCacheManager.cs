/*
 * Keeps Bimplus connection info per server and user in a cache dictionary, so a token stored by
 * one call can be reused by later ones. Every operation builds a TokenKey from the server Uri and
 * the user id. The user part is compared without regard to case.
 */
namespace Integration.Bimplus.Http {
    using System;
    using Infrastructure;
    using Infrastructure.Caching;

    internal sealed class TokenCacheManager : ITokenCacheManager {
        private readonly CacheDictionary<TokenKey, BimplusConnectionInfo> cache = Cache.Instance.CreateDictionary<TokenKey, BimplusConnectionInfo>(null);

        public void AddOrUpdateToken(Uri server, String userId, BimplusConnectionInfo connectionInfo) {
            var key = new TokenKey(server, userId);
            // Removing first lets TryAdd store the new info in place of any older entry for the
            // same server and user.
            this.cache.TryRemove(key, out BimplusConnectionInfo _);
            this.cache.TryAdd(key, connectionInfo);
        }

        public bool TryGetToken(Uri server, String userId, out BimplusConnectionInfo connectionInfo) {
            var key = new TokenKey(server, userId);
            if (this.cache.TryGetValue(key, out connectionInfo)) {
                return true;
            }

            return false;
        }

        public void ClearToken(Uri server, String userId) {
            var key = new TokenKey(server, userId);
            this.cache.TryRemove(key, out BimplusConnectionInfo _);
        }

        public void Clear() {
            this.cache.Clear();
        }

        #region type TokenKey

        /// <summary>
        /// Two keys are equal when they have the same server, by Uri equality, and the same user
        /// ignoring case. For example, 'User1' and 'user1' on one server share one token. The hash
        /// uses the same case-insensitive comparer, so equal keys hash alike.
        /// </summary>
        private sealed class TokenKey : IEquatable<TokenKey> {
            private static readonly StringComparer UserComparer = StringComparer.OrdinalIgnoreCase;

            public TokenKey(Uri server, String userId) {
                this.Server = server;
                this.UserId = userId;
            }

            public Uri Server { get; }

            public String UserId { get; }

            public override bool Equals(Object obj) {
                return obj is TokenKey tokenKey && this.Equals(tokenKey);
            }

            public bool Equals(TokenKey other) {
                if (other == null) {
                    return false;
                }

                return this.Server == other.Server && UserComparer.Equals(this.UserId, other.UserId);
            }

            public override int GetHashCode() {
                return HashCodeHelper.Generate(this.Server.GetHashCode(), UserComparer.GetHashCode(this.UserId));
            }

            public override String ToString() {
                return $"{this.Server}: {this.UserId}";
            }
        }

        #endregion
    }
}
