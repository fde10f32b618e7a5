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
    /// Connecting to Bimplus is offered when an application id is configured (the program's own,
    /// BimplusConfiguration.GaltenixBimplusApplicationId) and a Bimplus source is there.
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
            public LoginDialogResult ShowLoginDialog() => new LoginDialogResult(true, "http://127.0.0.1/", "anna@example.org", "secret", false);

            public TeamProjectResult ShowTeamProjectSelectionDialog() => TeamProjectResult.Failed;
        }

        [Fact]
        public void With_the_programs_application_id_connect_is_offered_until_connected_then_disconnect()
        {
            var options = Options.Create(new BimplusConfiguration { Server = "http://127.0.0.1/", ApplicationId = BimplusConfiguration.GaltenixBimplusApplicationId });
            var source = new Source();
            var registry = new Registry(source);
            var connection = new BimplusConnectionService(registry, null);
            var connect = new ConnectBimplusCommand(new Mediator("test"), new Lazy<IBimplusDialogService>(() => new Dialogs()), connection, options,
                Options.Create(new BimplusSyncOptions()), registry);
            var disconnect = new DisconnectBimplusCommand(new Mediator("test"), options, registry, connection);

            Assert.True(connect.CanExecute(null));
            Assert.False(disconnect.CanExecute(null));

            source.IsConnected = true;
            Assert.False(connect.CanExecute(null));
            Assert.True(disconnect.CanExecute(null));
        }
    }
}
