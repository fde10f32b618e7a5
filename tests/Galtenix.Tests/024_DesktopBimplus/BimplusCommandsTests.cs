using Desktop.Bimplus;
using Desktop.Bimplus.Commands;
using Desktop.Bimplus.Dialogs;
using Frontend.Infrastructure.Notification;
using Frontend.Integration.ConnectionStatus;
using Integration.Bimplus.ConfigSettings;
using Infrastructure.ORM;
using Integration.Concepts.Model;
using Integration.Concepts.ExternalDataSources;
using Microsoft.Extensions.Options;
using Xunit;

namespace Galtenix.Tests.DesktopBimplus
{
    /// <summary>
    /// Connecting to Bimplus needs the application id that Bimplus registers for galtenix; the
    /// program ships an all-zero placeholder, and with it neither connect nor disconnect is offered,
    /// even when a Bimplus source is there.
    /// </summary>
    public class BimplusCommandsTests
    {
        private sealed class Source : IClientBimplusDataSource
        {
            public string Name => "Bimplus";
            public string ModelName => string.Empty;
            public bool IsConnected { get; set; }
            public event Action<IExternalDataSource> ConnectionChanged { add { } remove { } }
            public List<string> Logins { get; } = new();

            public IExternalObjectHandler<TItem, TExternalItem> GetObjectHandler<TItem, TExternalItem>()
                where TItem : DbParametricItem where TExternalItem : class, IExternalItem => null;

            public bool SupportsFeature(ExternalDataSourceFeatures feature) => false;

            public Task<bool> ConnectAsync(string userId, string password)
            {
                Logins.Add(userId);
                return Task.FromResult(IsConnected = true);
            }

            public Task<bool> DisconnectAsync() => Task.FromResult(!(IsConnected = false));
        }

        private sealed class Registry(IExternalDataSource source) : IFrontendExternalDataSourceRegistry
        {
            public WeakEvent ConnectionChanged { get; set; } = new();
            public bool IsConnected => source.IsConnected;
            public IExternalDataSource GetCurrent() => source;
            public IExternalDataSource GetCurrentDataSource() => source;
            public IEnumerable<IExternalDataSource> GetAvailableDataSources() => new[] { source };
            public Task RefreshAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }

        private sealed class Dialogs : IBimplusDialogService
        {
            public int Shown { get; private set; }

            public LoginDialogResult ShowLoginDialog()
            {
                Shown++;
                return new LoginDialogResult(true, "http://127.0.0.1/", "anna@example.org", "secret", false);
            }

            public TeamProjectResult ShowTeamProjectSelectionDialog() => TeamProjectResult.Failed;
        }

        [Fact]
        public async Task With_the_placeholder_application_id_neither_connect_nor_disconnect_is_offered()
        {
            var options = Options.Create(new BimplusConfiguration { Server = "http://127.0.0.1/", ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId });
            var source = new Source();
            var registry = new Registry(source);
            var dialogs = new Dialogs();
            var connection = new BimplusConnectionService(registry, null);
            var connect = new ConnectBimplusCommand(new Mediator("test"), new Lazy<IBimplusDialogService>(() => dialogs), connection, options,
                Options.Create(new BimplusSyncOptions()), registry);

            Assert.True(connection.HasSource());
            Assert.False(connect.CanExecute(null));
            await connect.ExecuteAsync(null);
            Assert.Equal(0, dialogs.Shown);
            Assert.Empty(source.Logins);

            source.IsConnected = true;
            var disconnect = new DisconnectBimplusCommand(new Mediator("test"), options, registry, connection);
            Assert.False(disconnect.CanExecute(null));
        }
    }
}
