using Desktop.Common;
using Desktop.Common.Files;
using Domain;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Documents;
using Galtenix.Tests.InfrastructureTests;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.Preferences;
using Ninject;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

/// <summary>Documents sent to, fetched from and deleted at the document service (stubs/DocumentServer) through the services the container binds.</summary>
public class DocumentServiceTests
{
    private sealed class DbPreferences(string url) : IDbPreferenceService
    {
        public object GetDatabasePreference(string key, object defaultValue) => key == "file-service-url" ? url : defaultValue;
        public void SetDatabasePreferenceValue(string key, string value) => throw new NotSupportedException();
    }

    private static readonly NpgsqlConnectionStringBuilder Database = new(TestDatabase.ConnectionString);

    private sealed class Project : IProject
    {
        public string Id => "P-1";
        public string DatabaseName => Database.Database!;
        public string ServerName => Database.Host!;
    }

    private sealed class User : IUserIdentity
    {
        public string UserName => Database.Username!;
    }

    private sealed class Progress : IFileProgress
    {
        public List<string> Errors { get; } = new();
        public int Last { get; private set; }
        public void ShowError() { }
        public void ReportError(string message, string details) => Errors.Add(message);
        public void ReportError(string message) => Errors.Add(message);
        public void ProgressChanged(int progress) => Last = progress;
        public void SetProgressRange(int range) { }
    }

    /// <summary>
    /// A new document saved as the file dialog does (the container's FilePersisterService:
    /// Save) goes to the service in chunks with the project's database, which gives it its row in
    /// the kind's table; replaced, it comes back byte-equal; once deleted, its row is gone and its
    /// download fails and is reported.
    /// </summary>
    [Fact]
    public void A_document_sent_and_replaced_comes_back_equal_and_is_gone_once_deleted()
    {
        using var server = new DocumentServer.DocumentServer(Database.Port);
        using var kernel = new StandardKernel(new FrontendInfrastructureModule(), new DesktopCommonModule());
        using var executer = new NpgsqlTestExecuter(TestDatabase.Open());
        kernel.Bind<IDbPreferenceService>().ToConstant(new DbPreferences(server.Url));
        kernel.Bind<IProject>().To<Project>();
        kernel.Bind<IUserIdentity>().To<User>();
        kernel.Bind<ISqlExecuter>().ToConstant(executer);
        kernel.Bind<IDbItemMapperFactory>().ToConstant(DbItemMapperFactory.Instance);
        var persisters = kernel.Get<IFilePersisterServiceFactory>();
        object Row(int id) => executer.ExecuteScalar("SELECT document_name || ' ' || size FROM tdb_file WHERE fileid = :fileid", new ParamDictionary { ["fileid"] = id });
        var first = Path.GetTempFileName();
        var second = Path.GetTempFileName();
        var target = Path.GetTempFileName();
        var content = new byte[600 * 1024];
        new Random(7).NextBytes(content);
        File.WriteAllBytes(first, new byte[] { 1, 2, 3 });
        File.WriteAllBytes(second, content);
        var progress = new Progress();
        try
        {
            var file = new TdbFile { Name = "plan.pdf", Type = "pdf", IsNew = true, DatabaseSource = nameof(FileSource.TDB_FILE) };
            var saved = persisters.GetFor(file, new FileData(file) { Path = first, Size = 3 }).Save(progress);
            var row = Row(file.Id);
            file.IsNew = false;
            var replaced = persisters.GetFor(file, new FileData(file) { Path = second, Size = content.Length, Revision = 1 }).SaveFileToStorage(progress);
            var fetched = kernel.Get<IDownloadService>().Download(file.Id, target, progress);
            var fetchedContent = File.ReadAllBytes(target);
            var stored = server.Get(file.Id);
            kernel.Get<IDeleteService>().Delete(file.Id);

            Assert.Same(file, saved);
            Assert.Equal("plan.pdf 3", row);
            Assert.Null(Row(file.Id));
            Assert.True(replaced && fetched);
            Assert.Equal(content, fetchedContent);
            Assert.Equal(content.Length, progress.Last);
            Assert.Equal((Database.Database, Database.Username, "TDB_FILE", 1), (stored.Database, stored.User, stored.Source, stored.Revision));
            Assert.Empty(progress.Errors);
            Assert.False(kernel.Get<IDownloadService>().Download(file.Id, target, progress));
            Assert.Single(progress.Errors);
        }
        finally
        {
            File.Delete(first);
            File.Delete(second);
            File.Delete(target);
        }
    }
}
