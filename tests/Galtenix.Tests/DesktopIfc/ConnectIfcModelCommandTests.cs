using Desktop.Bimplus.Configuration;
using Desktop.Common.Property.Providers;
using Desktop.Ifc;
using Desktop.Ifc.Commands;
using Desktop.Ifc.Dialogs;
using Domain;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration;
using Frontend.Integration.ConnectionStatus;
using Galtenix.Client.Configuration;
using Galtenix.Tests.FrontendControlsWPF;
using Galtenix.Tests.IntegrationIfc;
using Galtenix.Tests.Support;
using Infrastructure.ORM;
using Integration.Concepts.Configurations;
using Integration.Concepts.ExternalDataSources.Occurrences;
using Integration.Concepts.ExternalDataSources.Rooms;
using Integration.Ifc;
using Integration.Ifc.Room;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DesktopIfc;

/// <summary>
/// A small IFC file loaded by the stand-in loader (stubs/IfcLoader) is connected by the
/// connect action as the client's container makes it, and the IFC data source reads it back.
/// </summary>
[Collection(nameof(IfcEngineDataSourceTests))]
public class ConnectIfcModelCommandTests
{
    private const string WallGuid = "3vB2YO$MX4xv5uCqZZG05x";

    private const string Model = """
        ISO-10303-21;
        HEADER;FILE_DESCRIPTION((''),'2;1');FILE_NAME('small.ifc','',(''),(''),'','','');FILE_SCHEMA(('IFC4'));ENDSEC;
        DATA;
        #5=IFCOWNERHISTORY($,$,$,.ADDED.,$,$,$,0);
        #8=IFCLOCALPLACEMENT($,$);
        #12=IFCBUILDINGSTOREY('0h$ksovXH3Jeg0w$H5zJk0',#5,'Level 1',$,$,#8,$,$,.ELEMENT.,0.);
        #13=IFCSPACE('3c9RtEpq5Ai8V1kbdj9qHa',#5,'101','It''s \X2\00E9\X0\',$,#8,$,'Office',.ELEMENT.,.INTERNAL.,$);
        #16=IFCRELAGGREGATES('1AqmU4Wr52OBcGA0v3BoS5',#5,$,$,#12,(#13));
        #20=IFCWALLTYPE('2hX6u3wRn1TvOCQhzB2d2h',#5,'WT-200',$,$,(#24),$,'T-1',$,.SOLIDWALL.);
        #21=IFCWALL('3vB2YO$MX4xv5uCqZZG05x',#5,'Wall A',$,$,#8,$,'W-1',.SOLIDWALL.);
        #22=IFCRELDEFINESBYTYPE('0rRNzu6Tv4bR6RGhvvBLqv',#5,$,$,(#21),#20);
        #23=IFCPROPERTYSINGLEVALUE('FireRating',$,IFCLABEL('EI60'),$);
        #24=IFCPROPERTYSET('1MFTx7hXb2TBnQ2yxM0qJ1',#5,'Pset_WallCommon',$,(#25));
        #25=IFCPROPERTYSINGLEVALUE('AcousticRating',$,IFCLABEL('R40'),$);
        #26=IFCPROPERTYSET('1MFTx7hXb2TBnQ2yxM0qJ2',#5,'Pset_WallCommon',$,(#23));
        #28=IFCRELDEFINESBYPROPERTIES('2xSbtmXUT0APnNeX0BAd1M',#5,$,$,(#21),#26);
        #29=IFCQUANTITYLENGTH('Length',$,$,3500.,$);
        #30=IFCELEMENTQUANTITY('1U9vv6N0L9ABhAkjtXHa5P',#5,'Qto_WallBaseQuantities',$,$,(#29));
        #31=IFCRELDEFINESBYPROPERTIES('2xSbtmXUT0APnNeX0BAd1N',#5,$,$,(#21),#30);
        #32=IFCRELCONTAINEDINSPATIALSTRUCTURE('0WkW2I5KH8aRdBW4HJDt2y',#5,$,$,(#21),#13);
        ENDSEC;
        END-ISO-10303-21;
        """;

    private sealed class User : IUserPermission
    {
        public bool IsAdmin => false;
        public bool IsAddonAdmin => false;
        public PermissionLevel RoomRights => PermissionLevel.Read;
        public PermissionLevel EquipmentRights => PermissionLevel.Read;
        public PermissionLevel SystemRights => PermissionLevel.Read;
        public PermissionLevel TenderRights => PermissionLevel.Read;
        public PermissionLevel ConsignationRights => PermissionLevel.Read;
        public PermissionLevel TdbRights => PermissionLevel.Read;
        public PermissionLevel ModelStoreRights => PermissionLevel.Read;
        public bool IsRDSFlagRestricted => false;
        public IList<string> RdsFlags { get; } = new List<string>();
        public IList<string> ArticleSpecificationFlags { get; } = new List<string>();
        public bool Has(Permission permission) => false;
    }

    /// <summary>The user names the test database and the model loaded into it.</summary>
    private sealed class Dialog : IConnectIfcModelDialog
    {
        public bool Ask(ConnectIfcModelViewModel model)
        {
            model.Database = TestDatabase.ConnectionString;
            model.ModelName = "small";
            return true;
        }
    }

    private static ExternalAttributeDefinitionCommon Attribute(string key) => new(key, $"{key}", $"IFC");

    [Fact]
    public void A_loaded_model_is_connected_by_the_action_and_read_back_through_the_ifc_data_source()
    {
        var file = Path.Combine(Path.GetTempPath(), $"galtenix-{Guid.NewGuid():N}.ifc");
        File.WriteAllText(file, Model);
        IfcLoader.IfcModelLoader.Load(file, TestDatabase.ConnectionString, "small");

        var kernel = new StandardKernel(new ClientModule(), new IntegrationIfcModule(), new FrontendIntegrationModule(), new DesktopIfcModule(),
            new FrontendInfrastructureModule(), new BimplusNinjectModule());
        var preferences = new ColumnBuilderTests.TestPreferences();
        kernel.Rebind<Mediator>().ToConstant(new Mediator("test"));
        kernel.Bind<IUserPermission>().ToConstant(new User());
        kernel.Rebind<IUserPreferenceService>().ToConstant(preferences);
        kernel.Rebind<IConnectIfcModelDialog>().To<Dialog>();
        var registry = kernel.Get<IFrontendExternalDataSourceRegistry>();
        var connect = kernel.Get<ConnectIfcModelCommand>();

        connect.Execute(null);

        Assert.Same(kernel.Get<IfcEngineDataSource>(), registry.GetCurrentDataSource());
        Assert.False(connect.CanExecute(null));
        Assert.Equal("small", preferences.Values[ConnectIfcModelCommand.ModelNamePreference]);
        Assert.Equal((ViewerModelFileGenerationStatus.Valid, file), (ViewerModelFileGeneration.Current.Status, ViewerModelFileGeneration.Current.ViewerModelPath));

        var dataSource = kernel.Get<IIfcDataSource>();
        var room = Assert.IsType<IfcRoom>(Assert.Single(dataSource.GetObjectHandler<Room, IExternalRoom>().GetExternalItems()));
        Assert.Equal(("101", "Office", "Level 1"), (room.Number, room.Name, room.LevelName));
        var wall = dataSource.GetObjectHandler<Occurrence, IExternalOccurrence>().GetExternalItems().Single(o => o.Id == WallGuid);
        Assert.Equal("EI60", wall.GetElementValue(Attribute("Pset_WallCommon.FireRating")).Value);
        Assert.Equal("R40", wall.GetElementValue(Attribute("Type:Pset_WallCommon.AcousticRating")).Value);

        // The external item property pane's provider shows the wall's quantity with its properties.
        var properties = kernel.Get<IIfcExternalObjectDisplayablePropertiesProvider>();
        properties.Load((global::Integration.Ifc.Model.IExternalIfcItem)wall);
        var length = properties.GetDisplayablePropertiesGroupCollection().Definitions.OfType<IAttributeDefinition>().Single(d => d.StringId == "Qto_WallBaseQuantities.Length");
        Assert.Equal(3500d, ((IParametricItemRead)properties).GetValue(length));

        kernel.Get<DisconnectIfcModelCommand>().Execute(null);
        Assert.False(registry.IsConnected);
        File.Delete(file);
    }
}
