using System.Collections.Generic;
using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Storage;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class CredentialsHelperTests
{
    /// <summary>
    /// The store's own encryption is Windows' data protection, which Linux has not: the test keeps
    /// the encrypted bytes in memory.
    /// </summary>
    private sealed class MemoryStore : IEncryptedCredentialStore
    {
        public readonly Dictionary<string, byte[]> Entries = new();

        public void Write(string key, byte[] secret) => Entries[key] = secret;

        public byte[] Read(string key) => Entries.TryGetValue(key, out var secret) ? secret : null;

        public void Delete(string key) => Entries.Remove(key);
    }

    [Fact]
    public void A_remembered_password_comes_back_for_its_server_and_user_only_until_it_is_removed()
    {
        var store = new MemoryStore();
        var helper = new CredentialsHelper(store);

        Assert.True(helper.SaveCredentials("anna", "s3cret".ConvertToSecureString(), "db.local"));

        var credentials = helper.RetrieveCredentials("db.local", "anna");
        Assert.True(credentials.CompleteCredentials());
        Assert.Equal("s3cret", credentials.GetUnprotectedPassword());
        Assert.Null(helper.RetrieveCredentials("other.local", "anna"));
        Assert.False(helper.RetrieveCredentials("db.local", "bert").CompleteCredentials());

        helper.RemoveCredentials("db.local", "anna");
        Assert.Null(helper.RetrieveCredentials("db.local", "anna"));
        Assert.Empty(store.Entries);
    }
}
