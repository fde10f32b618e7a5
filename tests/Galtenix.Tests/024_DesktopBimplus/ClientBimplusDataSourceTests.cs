using System.Net.Http;
using Desktop.Bimplus;
using Desktop.Bimplus.Configuration;
using Desktop.Bimplus.Dialogs;
using Frontend.Integration.ConnectionStatus;
using Infrastructure.Preferences;
using Infrastructure.StaticProxies;
using Infrastructure.TypeDiscovery;
using Integration.Concepts.ConnectionStatus;
using Integration.Concepts.ExternalDataSources;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopBimplus
{
    /// <summary>
    /// Connecting to Bimplus (J094) as the Bimplus module wires it: the client's Bimplus data
    /// source signs in at the server named by the database preference (the Bimplus stand-in), and
    /// the data source registry follows its connection.
    /// </summary>
    public sealed class ClientBimplusDataSourceTests : IDisposable
    {
        private readonly BimplusServer.BimplusServer server = new();
        private readonly StandardKernel kernel = new();

        public ClientBimplusDataSourceTests()
        {
            server.Start();
            kernel.Load(new BimplusNinjectModule());
            kernel.Bind<IDbPreferenceService>().ToConstant(new Preferences(server.Address.ToString()));
            kernel.Bind<IHttpClientFactory>().ToConstant(new ClientFactory());
            kernel.Bind<IDateTimeProxy>().ToConstant(new SystemClock());
            kernel.Bind<IExternalDataSourceValidator>().To<ExternalDataSourceValidator>();
            kernel.Bind<IInstancesOf<IExternalDataSource>>().ToMethod(c => new Sources(c.Kernel.Get<ClientBimplusDataSource>()));
            kernel.Bind<IExternalDataSourceRegistry>().To<ExternalDataSourceRegistry>().InSingletonScope();
            kernel.Bind<IFrontendExternalDataSourceRegistry>().To<FrontendExternalDataSourceRegistry>();
        }

        public void Dispose()
        {
            kernel.Dispose();
            server.Dispose();
        }

        private sealed class Preferences(string bimplusServer) : IDbPreferenceService
        {
            public object GetDatabasePreference(string key, object defaultValue) => key == "bimplus-server-url" ? bimplusServer : defaultValue;
            public void SetDatabasePreferenceValue(string key, string value) => throw new NotSupportedException();
        }

        private sealed class ClientFactory : IHttpClientFactory
        {
            public HttpClient CreateClient(string name) => new HttpClient();
        }

        private sealed class SystemClock : IDateTimeProxy
        {
            public DateTime UtcNow => DateTime.UtcNow;
            public DateTime Now => DateTime.Now;
        }

        private sealed class Sources(params IExternalDataSource[] sources) : IInstancesOf<IExternalDataSource>
        {
            public IEnumerator<IExternalDataSource> GetEnumerator() => ((IEnumerable<IExternalDataSource>)sources).GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        [Fact]
        public async Task A_refused_sign_in_leaves_it_disconnected_a_good_one_makes_it_the_current_source_until_it_disconnects()
        {
            server.AddUser("anna@example.org", "secret");
            var registry = kernel.Get<IFrontendExternalDataSourceRegistry>();
            var source = Assert.IsAssignableFrom<IClientBimplusDataSource>(Assert.Single(registry.GetAvailableDataSources()));

            Assert.False(await source.ConnectAsync("anna@example.org", "wrong"));
            Assert.False(registry.IsConnected);

            Assert.True(await source.ConnectAsync("anna@example.org", "secret"));
            Assert.True(registry.IsConnected);
            Assert.Same(source, registry.GetCurrentDataSource());
            Assert.Same(source, kernel.Get<global::Integration.Bimplus.IBimplusDataSource>());

            Assert.True(await source.DisconnectAsync());
            Assert.False(registry.IsConnected);
            Assert.Null(registry.GetCurrentDataSource());
        }

        /// <summary>
        /// Once signed in, the connect command asks for a team and project (J094): the dialog's view
        /// model, as the container makes it, lists the user's teams and the chosen team's projects,
        /// and its OK is offered once both are chosen.
        /// </summary>
        [Fact]
        public async Task The_team_and_project_dialogs_view_model_lists_the_teams_and_the_chosen_teams_projects()
        {
            server.AddUser("anna@example.org", "secret");
            server.AddTeam("planning", "Planning");
            server.AddTeam("other", "Other");
            var hospital = server.AddProject("planning", "Hospital");
            server.AddProject("other", "School");
            var source = Assert.IsAssignableFrom<IClientBimplusDataSource>(Assert.Single(kernel.Get<IFrontendExternalDataSourceRegistry>().GetAvailableDataSources()));
            Assert.True(await source.ConnectAsync("anna@example.org", "secret"));

            var dialog = kernel.Get<TeamProjectViewModel>();
            Assert.Equal(new[] { "Planning", "Other" }, dialog.Teams.Select(team => team.DisplayName));
            Assert.False(dialog.OkCommand.CanExecute(null));
            dialog.Team = dialog.Teams.First();
            dialog.Project = Assert.Single(dialog.Projects);
            Assert.True(dialog.OkCommand.CanExecute(null));
            dialog.OkCommand.Execute(null);

            Assert.True(dialog.DialogResult);
            Assert.Equal(("planning", hospital), (dialog.TeamSlug, dialog.ProjectId));
        }
    }
}
