using System.ServiceModel;
using ArchiCAD.StandIn;
using Desktop.Common.Wcf;
using Domain;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Ninject;
using Torvoza.Galtenix.ArchiCAD;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;
using Article = Domain.Article;
using Room = Domain.Room;

namespace Galtenix.Tests.TorvozaGaltenixArchiCAD;

/// <summary>
/// J112: the client selects a room in running ArchiCAD. The call goes over the named pipe the
/// client uses (033's address) to the add-in's WcfService, which reads the room through the legacy
/// query API and queues the zone selection for ArchiCAD's thread (the ArchiCAD stand-in).
/// </summary>
[Collection("VoQueryLegacyTests")]
public sealed class WcfServiceTests
{
    private const string ZoneNumber = "Zone number";

    /// <summary>The room configuration: the zone parameter "Zone number" is the key of a room's function number.</summary>
    private sealed class RoomConfiguration : IAttributeConfigurationExtended, IRoomConfigProvider, IArticleConfigProvider
    {
        public RoomConfiguration()
        {
            GaltenixAttributeKeyDefinition = DbItemMapperFactory.Instance.Get<Room>().GetProperty(r => r.RoomFunctionNumber);
            KeyAttributeDefinition = new AttributeConfigurationElement { ExternalAttributeDefinition = new ExternalAttributeDefinitionCommon(ZoneNumber, $"Zone number", $"Zone") };
        }

        public IAttributeConfigurationExtended GetCurrentConfig() => this;
        public int Id => 1;
        public string Name => "Zones";
        public string Type => "ac-zone";
        public bool IsDefault => true;
        public bool IsReadOnly => false;
        public bool IsValid => true;
        public string ValidateErrorMessages => string.Empty;
        public IEnumerable<IAttributeConfigurationElement> Elements => new[] { KeyAttributeDefinition };
        public IAttributeConfigurationElement KeyAttributeDefinition { get; }
        public DbAttributeDefinition GaltenixAttributeKeyDefinition { get; }
        IAttributeDefinition IAttributeConfiguration.GaltenixAttributeKeyDefinition => GaltenixAttributeKeyDefinition;
        public IExternalAttributeDefinition ExternalAttributeKeyDefinition => KeyAttributeDefinition.ExternalAttributeDefinition;
        public IEnumerable<DbAttributeDefinition> AllGaltenixDbAttributes => new[] { GaltenixAttributeKeyDefinition };
        IEnumerable<IAttributeDefinition> IAttributeConfiguration.AllGaltenixDbAttributes => AllGaltenixDbAttributes;
        public bool HasApplicableToLimitation => false;
        public IIdentifierCollection ApplicableTo => throw new NotSupportedException();
        public ConfigMatchType IsMatch(IHaveCategory externalItem) => throw new NotSupportedException();
    }

    [Fact]
    public void Selecting_a_room_from_the_client_selects_the_zone_whose_key_is_the_rooms_function_number_on_ArchiCADs_next_context_entry()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var transaction = executer.BeginTransaction();
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
        var previousProject = ProjectBase.CurrentInstance;
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);

        var archiCad = new ArchiCadHost();
        archiCad.AddZone("Z1", new Dictionary<string, string> { [ZoneNumber] = "1.00" });
        archiCad.AddZone("Z2", new Dictionary<string, string> { [ZoneNumber] = "1.01" });
        var configuration = new RoomConfiguration();
        using var host = new ServiceHost(
            WcfService.GetInstance(archiCad, configuration, configuration, archiCad, archiCad, archiCad, archiCad, archiCad),
            new Uri(DbToArchiCadWcfClient.BaseAddress));
        host.AddServiceEndpoint(typeof(IDbToModelWcfProxy), new NetNamedPipeBinding(), DbToModelWcfClientBase.EndPointSelectionManager);
        host.Open();
        try
        {
            var roomId = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO room (room_func_no, name) VALUES ('1.01', 'Ward') RETURNING id", new ParamDictionary()));
            var channelFactory = new ChannelFactory<IDbToModelWcfProxy>(new NetNamedPipeBinding(), new EndpointAddress(DbToArchiCadWcfClient.BaseAddress + "/" + DbToModelWcfClientBase.EndPointSelectionManager));
            var endPoint = channelFactory.CreateChannel();

            Assert.True(endPoint.SelectRoomById(roomId, out var errMsg), errMsg);
            Assert.Null(archiCad.SelectedZoneId);
            archiCad.EnterContext();
            Assert.Equal("Z2", archiCad.SelectedZoneId);

            // A room that is not in the database comes back as a message; nothing is queued for ArchiCAD.
            Assert.False(endPoint.SelectRoomById(roomId + 1000, out errMsg));
            Assert.False(string.IsNullOrEmpty(errMsg));
            archiCad.EnterContext();
            Assert.Equal("Z2", archiCad.SelectedZoneId);
            channelFactory.Close();
        }
        finally
        {
            transaction.Rollback();
            ProjectBase.CurrentInstance = previousProject;
            kernel?.Unbind<ISqlExecuter>();
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
