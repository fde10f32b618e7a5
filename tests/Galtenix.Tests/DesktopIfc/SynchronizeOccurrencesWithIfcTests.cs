using Domain;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Xunit;

namespace Galtenix.Tests.DesktopIfc
{
    /// <summary>
    /// The occurrences the IFC occurrence sync (SynchronizeOccurrencesWithIfcViewModel) reads
    /// for each of its selections, from the test database.
    /// </summary>
    public sealed class SynchronizeOccurrencesWithIfcTests : IDisposable
    {
        private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

        public SynchronizeOccurrencesWithIfcTests() => executer.BeginTransaction();

        public void Dispose() => executer.Dispose();

        private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null));

        [Fact]
        public void A_system_component_is_known_and_gives_the_members_of_its_system()
        {
            var article = Scalar("INSERT INTO article (no, name) VALUES ('A-1', 'Pump') RETURNING article_id");
            var component = Scalar($"INSERT INTO occurrence (occurrence_no, article_id) VALUES ('C', {article}) RETURNING occurrence_id");
            var member = Scalar($"INSERT INTO occurrence (occurrence_no, article_id) VALUES ('M', {article}) RETURNING occurrence_id");
            var loose = Scalar($"INSERT INTO occurrence (occurrence_no, article_id) VALUES ('L', {article}) RETURNING occurrence_id");
            var system = Scalar($"INSERT INTO tdb_system (no, name, system_component_id) VALUES ('S-1', 'Heating', {component}) RETURNING id");
            Scalar($"INSERT INTO system_occurrence_map (system_id, occurrence_id) VALUES ({system}, {member}) RETURNING id");
            var reader = new NpgsqlTestItemBuilderFactory(executer).Get<Occurrence>();

            var occurrences = reader.GetItems(OccurrenceFilters.GetForArticles(new[] { new Article { Id = article } }));

            Assert.Equal(new[] { component, member, loose }, occurrences.Select(o => o.Id).Order());
            Assert.Equal(new[] { component }, occurrences.Where(o => o.IsSystemComponent).Select(o => o.Id));
            var systemComponent = occurrences.Single(o => o.IsSystemComponent);
            Assert.Equal(new[] { member }, reader.GetItems(SystemOccurrencesFilters.OccurrencesForSystemComponent(new[] { systemComponent })).Select(o => o.Id));
            Assert.Equal(new[] { member }, reader.GetItems(SystemOccurrencesFilters.OccurrencesInSystems(new[] { new Domain.System { Id = system } })).Select(o => o.Id));
        }
    }
}
