using Torvoza.Galtenix.Classes;

namespace Galtenix.Client
{
    /// <summary>
    /// Gives the logged-in project the managers of the legacy (VO) layer, as the legacy
    /// application controller (WpfAppController.InitManagers) does after its own login.
    /// </summary>
    public sealed class LegacyManagerInitializer
    {
        public void InitializeManagers()
        {
            var project = (Project)ProjectBase.CurrentInstance;
            project.RoomManager = new RoomManager(project);
            project.ArticleManager = new ArticleManager(project);
            project.ExistingArticleManager = new ExistingArticleManager(project);
            project.TdbManager = new TdbManager(project);
            project.FileServiceManager = new FileServiceManager(project);
            project.ChangeListManager = new ChangeListManager(project);
            project.ConsignationManager = new ConsignationManager(project);
        }
    }
}
