using Domain;
using Domain.Services;
using Domain.Services.Systems;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Ninject;
using Xunit;

namespace Galtenix.Tests.DomainServices;

/// <summary>
/// A system's equipment through the system occurrence provider the domain services module
/// binds: the member occurrences of the given systems, from system_occurrence_map.
/// </summary>
public sealed class SystemOccurrenceProviderTests : IDisposable
{
    private readonly NpgsqlTestExecuter executer = new(TestDatabase.Open());

    public SystemOccurrenceProviderTests() => executer.BeginTransaction();

    public void Dispose() => executer.Dispose();

    private sealed class Project : IProject
    {
        public string Id => "P-SOP";
        public string DatabaseName => "galtenix";
        public string ServerName => "localhost";
    }

    private int Scalar(string sql) => Convert.ToInt32(executer.ExecuteScalar(sql, null!));

    [Fact]
    public void The_provider_gives_the_members_of_the_systems_only()
    {
        var article = Scalar("INSERT INTO article (no, name) VALUES ('SOP-1', 'Valve') RETURNING article_id");
        int Occurrence(string no) => Scalar($"INSERT INTO occurrence (occurrence_no, article_id) VALUES ('{no}', {article}) RETURNING occurrence_id");
        int System(string no) => Scalar($"INSERT INTO tdb_system (project_id, no, name) VALUES ('P-SOP', '{no}', 'Cooling') RETURNING id");
        var first = System("SOP-S1");
        var second = System("SOP-S2");
        var other = System("SOP-S3");
        var a = Occurrence("SOP-A");
        var b = Occurrence("SOP-B");
        var c = Occurrence("SOP-C");
        executer.ExecuteNonQuery($"INSERT INTO system_occurrence_map (system_id, occurrence_id) VALUES ({first}, {a}), ({second}, {b}), ({other}, {c})", null!);
        using var kernel = new StandardKernel(new DomainServicesModule());
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<IProject>().ToConstant(new Project());

        var occurrences = kernel.Get<ISystemOccurrenceProvider>()
            .GetOccurrencesFor(new[] { new Domain.System { Id = first }, new Domain.System { Id = second } });

        Assert.Equal(new[] { a, b }, occurrences.Select(o => o.Id).Order());
    }
}
