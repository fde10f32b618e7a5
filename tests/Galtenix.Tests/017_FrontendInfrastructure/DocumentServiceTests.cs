using Desktop.Common.Files;
using Domain;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Documents;
using Infrastructure.ORM;
using Infrastructure.Preferences;
using Ninject;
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

    private sealed class Project : IProject
    {
        public string Id => "P-1";
        public string DatabaseName => "galtenix";
        public string ServerName => "db-host";
    }

    private sealed class User : IUserIdentity
    {
        public string UserName => "anna";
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
    /// J122/J063: a document saved as FilePersisterService does (new, then replaced) goes to the
    /// service in chunks with the project's database and comes back byte-equal; once deleted, its
    /// download fails and is reported.
    /// </summary>
    [Fact]
    public void A_document_sent_and_replaced_comes_back_equal_and_is_gone_once_deleted()
    {
        using var server = new DocumentServer.DocumentServer();
        using var kernel = new StandardKernel(new FrontendInfrastructureModule());
        kernel.Bind<IDbPreferenceService>().ToConstant(new DbPreferences(server.Url));
        kernel.Bind<IProject>().To<Project>();
        kernel.Bind<IUserIdentity>().To<User>();
        var persisters = new FilePersisterServiceFactory(null!, DbItemMapperFactory.Instance, new Lazy<IUploadService>(() => kernel.Get<IUploadService>()));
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
            var sent = persisters.GetFor(file, new FileData(file) { Path = first, Size = 3 }).SaveFileToStorage(progress);
            file.IsNew = false;
            var replaced = persisters.GetFor(file, new FileData(file) { Path = second, Size = content.Length, Revision = 1 }).SaveFileToStorage(progress);
            var fetched = kernel.Get<IDownloadService>().Download(file.Id, target, progress);
            var fetchedContent = File.ReadAllBytes(target);
            var stored = server.Get(file.Id);
            kernel.Get<IDeleteService>().Delete(file.Id);

            Assert.True(sent && replaced && fetched);
            Assert.Equal(content, fetchedContent);
            Assert.Equal(content.Length, progress.Last);
            Assert.Equal(("galtenix", "anna", "TDB_FILE", 1), (stored.Database, stored.User, stored.Source, stored.Revision));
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
