using Domain;
using Domain.DynGui;
using Domain.Services.DynGUI;
using Infrastructure;
using Xunit;

namespace Galtenix.Tests.DomainServices;

using Report = global::Domain.Report;

public class ReportFieldDataManagerTests
{
    [Fact]
    public void A_report_keeps_one_value_per_field_of_its_flag_while_it_is_set_up()
    {
        var window = new WindowCache("Reports", true);
        var flag = window.CreateFlag();
        flag.FlagNo = "20";
        var group = flag.CreateGroup();
        group.GroupNo = "10";
        var element = group.CreateGroupElement();
        element.GroupElementNo = "10";
        var field = element.CreateField();
        field.FieldNo = "10";
        field.Type = FieldDataType.Boolean;

        var manager = new FieldDataManagerFactory().GetReportFieldDataManager();
        manager.SetFlagCacheForReport(flag);
        Assert.True(manager.ReadOnly);
        manager.Item = new Report { Id = 7, FlagNumber = "20" };

        var data = manager.GetOrCreateField(field);

        Assert.False(manager.ReadOnly);
        Assert.Equal(7, manager.ItemId);
        Assert.Same(data, manager.GetOrCreateField(field));
        Assert.Equal("l", data.FieldType);
        Assert.Equal(new[] { data }, manager.GetAsArray("20"));
        Assert.Empty(manager.GetAsArray("21"));
        Assert.Throws<InvalidOperationException>(() => manager.CreateField(field));
    }
}
