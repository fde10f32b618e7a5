using Frontend.Infrastructure.DI;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Library_XSharp;
using Ninject;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Xunit;

namespace Galtenix.Tests.TorvozaGaltenixClasses;

/// <summary>
/// A system's documents as the TDB view's file list reads them (TdbSystem.GetFiles) on the project the
/// program opens: each with its contract and who uploaded it.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class TdbDocumentTests
{
    [Fact]
    public void A_systems_documents_come_with_their_contract_and_uploader()
    {
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        try
        {
            var project = LegacyProject.Open(executer, "P3063", LegacyProject.Tester());
            executer.ExecuteNonQuery(@"
                INSERT INTO project (id, name) VALUES ('P3063', 'Hospital') ON CONFLICT DO NOTHING;
                INSERT INTO users (username, first_name, last_name) VALUES ('ann3063', 'Ann', 'Berg') ON CONFLICT DO NOTHING;
                INSERT INTO tdb_contract (no, name, project_id) VALUES ('K1', 'Ventilation works', 'P3063');
                INSERT INTO tdb_system_classification (id, name, system_number) VALUES (30631, 'Ventilation', '3063');
                INSERT INTO tdb_system (id, project_id, name, classification_id) VALUES (30631, 'P3063', 'Main', 30631);
                WITH f AS (INSERT INTO tdb_file (document_name, uploaded_by, project_id, contract_no) VALUES ('spec.pdf', 'ann3063', 'P3063', 'K1') RETURNING fileid)
                  INSERT INTO tdb_system_file_map SELECT fileid, 30631 FROM f;",
                new ParamDictionary());

            var file = (TdbFileRecord)Assert.Single(Functions.ToDotNetArray(new TdbSystem(30631, "Main", project).GetFiles()));

            Assert.Equal(("spec.pdf", "K1 - Ventilation works", "Ann Berg (ann3063)"), (file.Name, file.ContractText, file.UploadedBy));
            Assert.False(file.ReadOnly);
        }
        finally
        {
            executer.ExecuteNonQuery(@"DELETE FROM tdb_file WHERE fileid IN (SELECT fileid FROM tdb_system_file_map WHERE system_id = 30631);
                DELETE FROM tdb_system_file_map WHERE system_id = 30631; DELETE FROM tdb_system WHERE id = 30631;
                DELETE FROM tdb_system_classification WHERE id = 30631; DELETE FROM tdb_contract WHERE project_id = 'P3063'", new ParamDictionary());
            Container.NinjectInstance?.Unbind<ISqlExecuter>();
            VoQueryLegacy.StaticExecuterDoNotEverUse = QueryLegacy.StaticExecuterForTestsDoNotEverUse = null;
        }
    }
}
