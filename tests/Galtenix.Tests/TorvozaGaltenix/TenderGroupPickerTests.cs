using Domain;
using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ORM;
using Xunit;
using TenderGroup = Domain.TenderGroup;
using DbFilter = Infrastructure.ORM.DbFilter;

namespace Galtenix.Tests.TorvozaGaltenix;

/// <summary>
/// The tender-group picker (MIDAFEN2 TenderGroupEntryDialog over TenderGroupTreeWidgetViewModel)
/// reads the groups with the number of groups below each, and lets only a group without any be
/// confirmed.
/// </summary>
[Collection(nameof(ProjectBaseTests))]
public sealed class TenderGroupPickerTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());
    private readonly ISqlTransaction transaction;
    private readonly ProjectBase previous = ProjectBase.CurrentInstance;

    public TenderGroupPickerTests()
    {
        transaction = executer.BeginTransaction();
        var appData = new BaseAppData(executer, "127.0.0.1", "galtenix_test", new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        ProjectBase.CurrentInstance = new ProjectBase("Builder", "P-1", "Hospital", appData, () => executer);
        if (Container.NinjectInstance != null)
            Container.NinjectInstance.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            QueryLegacy.StaticExecuterForTestsDoNotEverUse = executer;
    }

    public void Dispose()
    {
        Container.NinjectInstance?.Unbind<ISqlExecuter>();
        QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        ProjectBase.CurrentInstance = previous;
        transaction.Rollback();
        executer.Dispose();
    }

    [Fact]
    public void The_picker_reads_how_many_groups_hang_below_each_group()
    {
        var walls = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article_tender_structure (no, name) VALUES ('21', 'Walls') RETURNING level_id", new ParamDictionary()));
        var inner = Convert.ToInt32(executer.ExecuteScalar("INSERT INTO article_tender_structure (parent, no, name) VALUES (:parent, '21.1', 'Inner walls') RETURNING level_id",
            new ParamDictionary { { "parent", walls } }));
        var childCount = new TenderGroupMapper().GetChildTenderGroupCount();

        var groups = DbItemMapperBuilder.Create<TenderGroup>().WithRuntimeAttribute(childCount)
            .GetItems(new List<AttributeDefinition> { ItemPropertyMapperFactory.CreateNew().Get<TenderGroup>().GetDbProperty(g => g.Code) }, new DbFilter("true"));

        var main = groups.Single(g => g.Id == walls);
        var sub = groups.Single(g => g.Id == inner);
        Assert.Null(main.ParentId);
        Assert.Equal(walls, sub.ParentId);
        Assert.Equal(1, (int)main.GetValue(childCount));
        Assert.Equal(0, (int)sub.GetValue(childCount));
        Assert.Equal("21.1 Inner walls", sub.CodeAndName);
    }
}
