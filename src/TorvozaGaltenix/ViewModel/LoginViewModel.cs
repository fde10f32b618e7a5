/*
 * Drives the login screen in two stages. The first stage checks the username, password, server and
 * database, logs in through the project login service, and then completes at once for a single
 * project or switches to a project list when there are several. Stored credentials are looked up
 * again whenever the username or server changes. The last used server, database and user are kept
 * in the registry. An alternative OIDC login runs in a modal web view. Completion is signalled by
 * LoginCompleteEvent, and the optional TearDown action runs when the login is finished or
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Windows;
using Desktop.Common.Login;
using Domain;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.Credentials;
using Frontend.Infrastructure.Data;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Registry;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Frontend.WPF.ViewModel;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Services;
using DU = Infrastructure.GaltenixInfo;
using Action = System.Action;

namespace Torvoza.Galtenix.ViewModel;
public class LoginViewModel : ViewModelBase
{
    /// <summary>
    /// Assigns the teardown action first and only then invokes onInitialize, after the rest of the
    /// view model is built by the other constructor.
    /// </summary>
    public LoginViewModel(string client, IProjectLoginService projectLoginService, IMessageBoxService messageBoxService, ILoginExceptionHandler loginExceptionHandler, Action onInitialize, Action tearDown) :
        this(client, projectLoginService, messageBoxService, loginExceptionHandler)
    {
        TearDown = tearDown;
        onInitialize?.Invoke();
    }

    public LoginViewModel(string client, IProjectLoginService projectLoginService, IMessageBoxService messageBoxService, ILoginExceptionHandler loginExceptionHandler) {
        this.state = States.RequestLoginDetails;

        this.client = client;
        this.projectLoginService = projectLoginService;
        this.messageBoxService = messageBoxService;
        this.loginExceptionHandler = loginExceptionHandler;

        // Created before Username is assigned, because the Username setter calls LoadCredentials,
        // which uses this helper.
        this.credentialsHelper = new CredentialsHelper();

        this.trimming = false;
        // At this point SelectedServer is still null, so the credential lookup triggered here uses
        // no server; the explicit LoadCredentials call further down repeats the lookup with both
        // values set.
        this.Username = Registry.ReadString(Registry.Key.Username);
        AppVersion = $"v. {DU.GetInformationalVersion()}";

        SelectedDatabase = Registry.ReadString(Registry.Key.Database);
        SelectedServer = Registry.ReadString(Registry.Key.ServerName);

        // Saved lists are sorted alphabetically for display; the last used values added below go
        // at the end, unsorted.
        Servers = new ObservableCollection<string>(Registry.ReadStringArray(Registry.Key.ServerList).OrderBy(x => x));
        Databases = new ObservableCollection<string>(Registry.ReadStringArray(Registry.Key.DatabaseList).OrderBy(x => x));

        CancelLoginCommand = new DelegateCommand(CloseLogin);
        LoginCommand = new DelegateCommand(Login);
        LoginUsingOidcCommand = new DelegateCommand(LoginUsingOidc);
        ShowForgotPasswordWebpageCommand = new DelegateCommand(ShowForgotPasswordWebpage);

        // Set before LoadCredentials runs, so remembering stays on even when no stored credentials
        // are found.
        RememberPassword = true;
        // Adds the last used server or database to the list when it is set and missing from
        // the saved list.
        if (SelectedServer != null && Servers.IndexOf(SelectedServer) < 0)
            Servers.Add(SelectedServer);

        if (SelectedDatabase != null && Databases.IndexOf(SelectedDatabase) < 0)
            Databases.Add(SelectedDatabase);

        // When stored credentials are incomplete, this clears the password and requests username
        // focus. The focus choice below can then also set password focus.
        LoadCredentials();

        LoginDetailsVisibility = Visibility.Visible;
        ProjectsVisibility = Visibility.Collapsed;
        ProgressText = null;
        ProgressTextVisibility = Visibility.Collapsed;

        ProjectsHasFocus = false;

        // Focus goes to the username field for a first-time user and to the password field when a
        // username was remembered.
        if (string.IsNullOrEmpty(this.Username)) {
            UsernameHasFocus = true;
        } else {
            PasswordHasFocus = true;
        }
    }

    /// <summary>
    /// Raised with the login result once a project is chosen: directly after login when there is
    /// one project, or on the second Login call in project-selection state. The OIDC path closes
    /// without raising it.
    /// </summary>
    public event EventHandler<ProjectLoginResult> LoginCompleteEvent;

    public Action TearDown { get; private set; }

    public string AppVersion { get; }
    public DelegateCommand CancelLoginCommand { get; }
    public DelegateCommand LoginCommand { get; }
    public DelegateCommand ShowForgotPasswordWebpageCommand { get; }
    public DelegateCommand LoginUsingOidcCommand { get; }

    public Visibility LoginDetailsVisibility {
        get { return loginDetailsVisibility; }
        private set { SetProperty(ref loginDetailsVisibility, value, nameof(LoginDetailsVisibility)); }
    }

    /// <summary>
    /// Each change, unless made during trimming, reloads stored credentials for the new username,
    /// which overwrites or clears Password.
    /// </summary>
    public string Username {
        get => username;
        set {
            SetProperty(ref username, value, nameof(Username));
            if (trimming == false)
                LoadCredentials();

        }
    }

    public bool UsernameHasFocus {
        get => usernameHasFocus;
        set => SetProperty(ref usernameHasFocus, value, nameof(UsernameHasFocus));
    }

    public string Password {
        get => password;
        set => SetProperty(ref password, value, nameof(Password));
    }

    public bool PasswordHasFocus {
        get => passwordHasFocus;
        private set => SetProperty(ref passwordHasFocus, value, nameof(PasswordHasFocus));
    }

    public bool RememberPassword {
        get => rememberPassword;
        set => SetProperty(ref rememberPassword, value, nameof(RememberPassword));
    }

    public string ProgressText {
        get => progressText;
        private set => SetProperty(ref progressText, value, nameof(ProgressText));
    }

    public Visibility ProgressTextVisibility {
        get => progressTextVisibility;
        private set => SetProperty(ref progressTextVisibility, value, nameof(ProgressTextVisibility));
    }

    public Visibility ProjectsVisibility {
        get { return projectsVisibility; }
        private set { SetProperty(ref projectsVisibility, value, nameof(ProjectsVisibility)); }
    }

    public ObservableCollection<string> Databases { get; }

    public string SelectedDatabase {
        get => selectedDatabase;
        set => SetProperty(ref selectedDatabase, value, nameof(SelectedDatabase));
    }

    public ProjectBase SelectedProject {
        get => selectedProject;
        set => SetProperty(ref selectedProject, value, nameof(SelectedProject));
    }

    public List<ProjectBase> Projects {
        get { return projects; }
        private set { SetProperty(ref projects, value, nameof(Projects)); }
    }

    public bool ProjectsHasFocus {
        get => projectsHasFocus;
        private set => SetProperty(ref projectsHasFocus, value, nameof(ProjectsHasFocus));
    }

    /// <summary>
    /// Same reload as Username: switching server replaces the password with the one stored for that
    /// server and user, or clears it.
    /// </summary>
    public string SelectedServer {
        get => selectedServer;
        set {
            SetProperty(ref selectedServer, value, nameof(SelectedServer));
            if (trimming == false)
                LoadCredentials();

        }
    }

    public ObservableCollection<string> Servers { get; }

    public bool AutoLogin { get; set; }

    /// <summary>
    /// Set only after a successful OIDC login, so the caller can tell which path produced AppData
    /// and User.
    /// </summary>
    public bool OidcLogin { get; private set; }

    public BaseAppData AppData { get; set; }

    public User User { get; set; }

    /// <summary>
    /// Writes the registry only when a project is selected; a null selection leaves the stored
    /// values as they were.
    /// </summary>
    public ProjectBase GetSelectedProject() {
        if (SelectedProject != null)
            UpdateRegistry();

        return SelectedProject;
    }

    public void OnAutoLogin() {
    }

    /// <summary>
    /// Serves both stages. Once the project list is shown, the next call confirms SelectedProject
    /// and finishes without contacting the server again.
    /// </summary>
    public void Login(object param) {
        if (state != States.RequestLoginDetails) {
            this.Close();
            SaveUserInputs();
            LoginCompleteEvent?.Invoke(this, new ProjectLoginResult(AppData, User, new[] { SelectedProject }));
            return;
        }

        if (string.IsNullOrEmpty(this.Username) || string.IsNullOrEmpty(this.Password) ||
            string.IsNullOrEmpty(SelectedServer) || string.IsNullOrEmpty(SelectedDatabase)) {
            messageBoxService.Error(Language.GetLang("LANG_MISSING_LOGIN_INFORMATION_PLEASE_FILL_OUT_ALL_FIELDS"));
            return;
        }

        // Trimming happens before the login call so the login service and the registry get the
        // values without surrounding spaces.
        TrimInfo();
        ProgressText = Language.GetLang("LANG_CONNECTING");
        HideControls();

        ProjectLoginResult result = LoginToDatabase();
        // A null result means LoginToDatabase already reported the error and restored the input
        // controls.
        if (result == null)
            return;

        User = result.User;
        AppData = result.AppData;

        // When there are no projects, only the selection is cleared; there is no message and no
        // state change.
        if (result.Projects.Empty()) {
            SelectedProject = null;
            return;
        }

        // With exactly one project there is nothing to choose, so the project-selection stage is
        // skipped.
        if (result.Projects.HasSingle()) {
            SelectedProject = result.Projects.FirstOrDefault();
            this.Close();
            SaveUserInputs();
            LoginCompleteEvent?.Invoke(this, result);
            return;
        }

        // With two or more projects, the next Login call takes the early branch above and
        // completes with the chosen project.
        state = States.RequestProject;

        Projects = result.Projects.ToList();

        SelectedProject = result.Projects.FirstOrDefault();
        ShowProjects();
        ProjectsHasFocus = true;
        UsernameHasFocus = false;
        PasswordHasFocus = false;
    }

    /// <summary>
    /// Either stores the password for this server and user or removes any stored one, depending on
    /// the checkbox. It then persists the registry values and runs teardown.
    /// </summary>
    protected virtual void SaveUserInputs() {
        if (RememberPassword)
            credentialsHelper.SaveCredentials(Username, Password.ConvertToSecureString(), SelectedServer);
        else
            credentialsHelper.RemoveCredentials(selectedServer, Username);

        UpdateRegistry();
        TearDown?.Invoke();
    }

    private void UpdateRegistry() {
        Registry.WriteString(Registry.Key.Username, Username);
        Registry.WriteString(Registry.Key.Database, SelectedDatabase);
        Registry.WriteString(Registry.Key.ServerName, SelectedServer);

        // The current selections are added to the lists first, so they are included in what is
        // saved.
        if (Databases.IndexOf(SelectedDatabase) < 0)
            Databases.Add(SelectedDatabase);

        if (Servers.IndexOf(SelectedServer) < 0)
            Servers.Add(SelectedServer);

        // Entries are trimmed before removing duplicates, so "db " and "db" are saved as a single
        // "db".
        var databases = Databases.Select(d => d.Trim()).Distinct().ToArray();
        var servers = Servers.Select(s => s.Trim()).Distinct().ToArray();

        Registry.WriteStringArray(Registry.Key.DatabaseList, databases);
        Registry.WriteStringArray(Registry.Key.ServerList, servers);
    }

    /// <summary>
    /// The trimming flag stops the Username and SelectedServer setters from reloading credentials.
    /// Without it, trimming could replace the password the user just typed with a stored one, or
    /// clear it.
    /// </summary>
    private void TrimInfo() {
        trimming = true;
        Username = Username?.Trim();
        SelectedDatabase = SelectedDatabase?.Trim();
        SelectedServer = SelectedServer?.Trim();
        trimming = false;
    }

    private void ShowProjects() {
        LoginDetailsVisibility = Visibility.Collapsed;
        ProgressTextVisibility = Visibility.Collapsed;
        ProjectsVisibility = Visibility.Visible;
    }

    private void LoadCredentials() {
        // The lookup uses trimmed values, so stray spaces in the fields still find the stored
        // entry.
        UserPass credentials = credentialsHelper.RetrieveCredentials(SelectedServer?.Trim(), Username?.Trim());

        // When credentials are found, the stored password is filled in and RememberPassword is
        // turned on. Otherwise the password is cleared and focus moves to the username field.
        if (credentials.CompleteCredentials()) {
            RememberPassword = true;
            Password = credentials.Password.ConvertToUnsecureString();
        } else {
            Password = string.Empty;
            UsernameHasFocus = true;
        }
    }

    /// <summary>
    /// Cancelling clears the selected project, so a caller reading GetSelectedProject afterwards
    /// gets null.
    /// </summary>
    private void CloseLogin(object param) {
        SelectedProject = null;
        Close();
        TearDown?.Invoke();
    }

    private ProjectLoginResult LoginToDatabase() {
        try {
            // The username and server are lowercased for the call while the database keeps its
            // case; the password is read from the backing field.
            ProjectLoginResult result = projectLoginService
                    .LoginWithConnection(client, Username.ToLowerInvariant(), password.ConvertToSecureString(), SelectedServer.ToLowerInvariant().Trim(), SelectedDatabase.Trim());

            return result;

        } catch (Exception e) {
            ShowControls();
            PasswordHasFocus = false;
            // The value is set to false and then true, so it changes even when it was already true
            // and the view moves focus back to the password box.
            PasswordHasFocus = true;

            (string header, string summary, string exceptionMessage) = loginExceptionHandler.HandleLoginError(e, Password.ConvertToSecureString());
            messageBoxService.ErrorWithDetail(exceptionMessage, summary, header, Language.GetLang("LANG_CONNECTION_ERROR_HEADER"));

            return null;
        }
    }

    private void ShowControls() {
        LoginDetailsVisibility = Visibility.Visible;
        ProgressTextVisibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Hidden rather than collapsed keeps the login fields' layout space while the progress text is
    /// shown.
    /// </summary>
    private void HideControls() {
        ProgressTextVisibility = Visibility.Visible;
        LoginDetailsVisibility = Visibility.Hidden;
    }

    private void ShowForgotPasswordWebpage() {
        try {
            // UseShellExecute lets the localized URL open in the system's default handler instead
            // of being started as a program.
            Process.Start(new ProcessStartInfo(Language.GetLang("LANG_FORGOT_PASSWORD_URL")) { UseShellExecute = true });
        } catch (Win32Exception) {
            // Falls back to an empty text if the localized error message is null.
            MessageBox.Show(Language.GetLang("LANG_ERROR_SHOWING_FORGOT_PASSWORD_URL") ?? "");
        }
    }

    private void LoginUsingOidc() {
        var view = new WebLoginView();
        IWebLoginViewModel vm = (IWebLoginViewModel)view.DataContext;

        // Preselects the web login's server entry whose DbServer equals the server chosen on this
        // screen; if none matches, the view model's own default stays.
        var selectedServer = vm.Servers.FirstOrDefault(x => x.DbServer == SelectedServer);
        if (selectedServer != null) {
            vm.SelectedServer = selectedServer;
        }

        new DialogHelper().ShowModal(view, (ViewModelBase)vm, Language.GetLang("LANG_OPEN_OIDC_LOGIN"), 450);

        LoginVmResult vmResult = vm.Result;
        // A closed or cancelled web login leaves no login data, and the screen stays open
        // unchanged.
        if (vmResult?.LoginData == null) {
            return;
        }

        try {
            ProjectLoginResult result = projectLoginService.LoginWithOidc(client, vmResult.LoginData, vmResult.SqlProxyUrl);

            AppData = result.AppData;
            User = result.User;
            // Always takes the first project without offering a choice; it is null if the list is
            // empty.
            SelectedProject = result.Projects.FirstOrDefault();
            OidcLogin = true;
        } catch (Exception e) {
            (string header, string summary, string exceptionMessage) = loginExceptionHandler.HandleLoginError(e, Password.ConvertToSecureString());
            messageBoxService.ErrorWithDetail(exceptionMessage, summary, header, Language.GetLang("LANG_CONNECTION_ERROR_HEADER"));

            return;
        }

        this.Close();
    }

    /// <summary>
    /// The current login stage. It starts at RequestLoginDetails and moves to RequestProject only
    /// when a login returns more than one project.
    /// </summary>
    private enum States
    {
        RequestLoginDetails,
        RequestProject,
    }

    private readonly string client;
    private readonly IProjectLoginService projectLoginService;
    private readonly IMessageBoxService messageBoxService;
    private readonly ILoginExceptionHandler loginExceptionHandler;
    private readonly CredentialsHelper credentialsHelper;
    private States state;
    /// <summary>
    /// True only inside TrimInfo, where it suppresses the credential reload in the Username and
    /// SelectedServer setters.
    /// </summary>
    private bool trimming;
    private string username;
    private bool usernameHasFocus;
    private string password;
    private bool passwordHasFocus;
    private bool rememberPassword;
    private string selectedDatabase;
    private string selectedServer;
    private List<ProjectBase> projects;
    private ProjectBase selectedProject;
    private bool projectsHasFocus;
    private Visibility projectsVisibility;
    private string progressText;
    private Visibility progressTextVisibility;
    private Visibility loginDetailsVisibility;
}
