/*
 * Prepares a loaded project for the legacy VO/X# code. The constructor creates the shared App
 * once. InitManagers swaps in the project's legacy managers. InitProjectWindow stores the project,
 * handles the ArchiCAD add-on registration, then sets the X# runtime options. The add-on step
 * reads and may write one per-user registry value, archicad-addon-skip-installation, which decides
 * whether the user is asked, the add-ons are registered without asking, or nothing happens.
 */
using VO;
using VOWin32APILibrary;
using Torvoza.Galtenix.AddOns.ArchiCAD;
using Library_XSharp;
using Torvoza.Galtenix;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Services;
using XSharp;
using XSharp.RT;

namespace GALTENIX
{
    /// <summary>
    /// galteNix specific implementation of Noysko WPF Application Controller if needed.
    /// </summary>
    public class WpfAppController : AppControl
    {
        protected Torvoza.Galtenix.Classes.Project oProject;
        /// <summary>
        /// Static, so one App is shared by every controller instance; the constructor creates it
        /// only if none exists yet.
        /// </summary>
        protected static App oApp; 

        /// <summary>
        /// Null until InitProjectWindow has stored a project.
        /// </summary>
        public virtual Torvoza.Galtenix.Classes.Project Project => this.oProject;
        
        protected WpfAppController(IProjectLoginService oProjectLoginService) : base(oProjectLoginService)
        {
            oApp ??= new App();
        }

        public override void InitManagers(Torvoza.Galtenix.Classes.Project oProject)
        {
            InitLegacyManagers(oProject);
        }

        /// <summary>
        /// Each manager is given the project it belongs to; all seven are replaced on every call.
        /// The client's start path (LegacyManagerInitializer) gives its project the same managers.
        /// </summary>
        public static void InitLegacyManagers(Torvoza.Galtenix.Classes.Project oProject)
        {
            oProject.RoomManager = new RoomManager(oProject);
            oProject.ArticleManager = new ArticleManager(oProject);
            oProject.ExistingArticleManager = new ExistingArticleManager(oProject);
            oProject.TdbManager = new TdbManager(oProject);
            oProject.FileServiceManager = new FileServiceManager(oProject);
            oProject.ChangeListManager = new ChangeListManager(oProject);
            oProject.ConsignationManager = new ConsignationManager(oProject);
        }

        public override void InitProjectWindow(Torvoza.Galtenix.Classes.Project oProject)
        {
            this.oProject = oProject;
            this.ArhciCADRegistration();
            InitLegacyRuntime();
        }

        /// <summary>
        /// The VO start-up and the X# runtime settings the legacy code rests on; the client's start
        /// path (LegacyManagerInitializer) runs them too.
        /// </summary>
        public static void InitLegacyRuntime()
        {
            // Init the VO way
            VOGUIClasses.Functions.__InitFunctionPointer();
            VOGUIClasses.Functions.__WCRegisterCustomControl();
            // Date and number formats follow the Windows regional settings.
            XSharp.Core.Functions.SetInternational("WINDOWS");
            // Numbers converted to strings show up to 12 digits before the decimal point.
            XSharp.Core.Functions.SetDigit(12);
            // String comparisons with = require an exact match instead of matching a prefix.
            XSharp.Core.Functions.SetExact(true);
        }

        public virtual void ArhciCADRegistration()
        {
            // Per-user settings key holding the skip flag: 1 means never ask, 0 means install, and
            // a missing value means ask.
            var oFabRegistry = new FabRegistry(@"Software\\galteNix\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
            // Don't bother the user with this dialog if the user chose to skip the installation.
            if (oFabRegistry.GetInt("", "archicad-addon-skip-installation", 0) == 1)
                return;
            
            var installer =  Installer.GetInstance();
            if (installer == null)
                return;
            if (installer.AllAddOnInstalledAndUpToDate())
                return;
            
            var shouldInstall = false;
            // Flag absent: the user is asked only if Installer reports at least one ArchiCAD
            // instance; with none, shouldInstall stays false and nothing is written.
            if(!oFabRegistry.EntryExist("", "archicad-addon-skip-installation"))
            {
                var instanceNames = Installer.GetInstanceNames();
                if (instanceNames.Count > 0)
                {
                    var options = new TaskDialogInterop.TaskDialogOptions
                    {
                        MainInstruction = Languages.Language.GetLang("LANG_ACHICAD_ADDON_NOT_INSTALLED"),
                        Content = Languages.Language.GetLang("LANG_INSTALL_ARCHICAD_QUESTION"),
                        Title = Languages.Language.GetLang("LANG_INSTALL_ARCHICAD_PLUGIN"),
                        VerificationText = Languages.Language.GetLang("LANG_REMEMBER_CHOICE"),
                        CommonButtons = TaskDialogInterop.TaskDialogCommonButtons.YesNo,
                        MainIcon = TaskDialogInterop.VistaTaskDialogIcon.Information
                    };
                    foreach (var instannceName in instanceNames) 
                        options.Content += "\n * " + instannceName;
                    
                    var dlgRes = TaskDialogInterop.TaskDialog.Show(options);
                    shouldInstall = dlgRes.Result == TaskDialogInterop.TaskDialogSimpleResult.Yes;
                    // With the remember-choice box ticked, Yes stores 0 and No stores 1, so a
                    // later start either installs without asking or returns at the first check.
                    if (dlgRes.VerificationChecked.Value)
                    {
                        oFabRegistry.WriteInt("", "archicad-addon-skip-installation", shouldInstall ? 0 : 1);
                    }
                    
                }
            } 
            else
            {
                // The flag is present but not 1, since 1 returned above: only 0 installs, and any
                // other value skips.
                shouldInstall = oFabRegistry.GetInt("", "archicad-addon-skip-installation", 0) == 0;
            }

            if (shouldInstall)
            {
                // When an add-on is already installed, registration needs EnsureArchiCADNotRunning
                // to return true; otherwise nothing is registered this time and the flag is left
                // unchanged.
                if (installer.AnyAddOnInstalled() && !Installer.EnsureArchiCADNotRunning())
                {
                    return;
                }
                installer.Register();
            }
        }
    }
}
