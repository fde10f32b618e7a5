using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Xunit;
using PermissionLevel = Domain.PermissionLevel;
using User = Domain.User;

namespace Galtenix.Tests.GalteNix;

/// <summary>
/// A supplier put on a tender group with a contact person (the supplier's tender-group list, which
/// nothing in the first commit opens, saves this relation) reads it back with the group's full number and
/// the contact.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TenderGroupSupplierTests
{
    [Fact]
    public void A_supplier_put_on_a_tender_group_lists_the_group_with_its_contact_person()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        var kernel = Container.NinjectInstance;
        if (kernel != null)
            kernel.Rebind<ISqlExecuter>().ToConstant(executer);
        else
            VoQueryLegacy.StaticExecuterDoNotEverUse = executer;
        void Sql(string sql) => executer.ExecuteNonQuery(sql, new ParamDictionary());
        try
        {
            Sql("INSERT INTO article_tender_structure (level_id, parent, no, name, type) VALUES (2941, NULL, '29', 'Furniture', 'T'), (2942, 2941, '4', 'Desks', 'S')");
            Sql("INSERT INTO supplier (supplier_id, name) VALUES (2941, 'Desk Ltd')");
            Sql("INSERT INTO supplier_contact (id, supplier_id, first_name, last_name) VALUES (2941, 2941, 'Ann', 'Berg')");
            var user = new User("tester", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>());
            var project = new Project("", "1", "Project", new AppData(executer, "localhost", "galtenix_test", user), () => executer);
            var contact = new SupplierContact(2941, project);
            var relation = new TenderGroupSupplierRelation(new TenderGroup(2942, "Desks", project), new Supplier(project, 2941), contact);

            Assert.True(relation.Save());

            var read = (TenderGroupSupplierRelation)XSharp.__Usual.ToObject(Assert.Single(new Supplier(project, 2941).TenderGroups));
            Assert.Equal(2942, read.TenderGroup.ID);
            Assert.Equal("29.4", read.TenderGroup.FullNo);
            Assert.Equal("Ann", read.Contact.FirstName);
        }
        finally
        {
            Sql("DELETE FROM supplier WHERE supplier_id = 2941");
            Sql("DELETE FROM article_tender_structure WHERE level_id IN (2942, 2941)");
            kernel?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = null;
        }
    }
}
