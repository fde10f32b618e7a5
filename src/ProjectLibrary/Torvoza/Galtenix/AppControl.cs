/*
 * Starts the application. The constructor builds the table of supported cultures, applies any
 * pending registry cleanup, applies the stored or system language and then runs the login. Login
 * shows the login dialog or logs in automatically, and stores the app data, the user and the
 * current project. It forces a password change for a weak non-OIDC password, checks the language,
 * then calls InitManagers, InitActions and InitProjectWindow in that order. GetLang and
 * SetLanguage share aLangs: GetLang maps a language code to a culture, and SetLanguage applies
 * that culture to the runtime separators, to the threads and, once per instance, to the WPF
 * default language.
 */
#pragma warning disable 1591

using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Forms;
using VOWin32APILibrary;
using Desktop.Common.Login;
using Frontend.Infrastructure.Data;
using Frontend.WPF.Services;
using Frontend.WPF.Utils;
using Frontend.WPF.Dialogs;
using Infrastructure;
using Domain;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.View;
using Torvoza.Galtenix.ViewModel;
using Torvoza.Galtenix.Services;
using XSharp;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

namespace Torvoza.Galtenix {
    using Torvoza.Galtenix.Services;

    public class AppControl {
        #region Constructors & Destructors

        public AppControl(IProjectLoginService oProjectLoginService)
        {
            cIllegalAsciiCharacters = ", ¢ £ ¤";

            // OverrideMetadata may only be done once for a type, so this flag lets SetLanguage
            // apply the WPF language a single time.
            lXmlLanguageNotSet = true;

            this.oProjectLoginService = oProjectLoginService;
            // Each entry is {culture, code}. GetLang matches either the code or the culture's
            // two-letter name, and the first match wins. For example, "fr" is no entry's code but
            // matches the two-letter name of fr-FR first, so it gives fr-FR. SetLanguage falls
            // back to entry 4, en-US.
            aLangs = new __Array(new __Usual[] {
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("nb-NO"), "no" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("sv-SE"), "sv" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("da-DK"), "dk" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("en-US"), "en" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("en-GB"), "en-GB" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("en-AU"), "en-AU" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("nl-NL"), "nl" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("de-DE"), "de" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fi-FI"), "fi" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fr-FR"), "fr-FR" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fr-BE"), "fr-BE" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fr-CA"), "fr-CA" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fr-LU"), "fr-LU" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fr-CH"), "fr-CH" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("fr-MC"), "fr-MC" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("es-ES"), "es-ES" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("es-MX"), "es-MX" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("ja-JP"), "ja-JP" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("zh-cn"), "zh-CN" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("zh-hk"), "zh-HK" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("ru-RU"), "ru-RU" }),
                new __Array(new __Usual[] { new System.Globalization.CultureInfo("pt-PT"), "pt-PT" })
            });

            FabRegistry oRegistry;
            string cLanguage = "";

            // Records the constructing thread as the UI thread before any login window is created.
            Frontend.WPF.Utils.ThreadUtil.SetUiThread(System.Threading.Thread.CurrentThread);

            oRegistry = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
            // For a full reset, everything under the application's key is deleted. The language
            // value is read first and written back, so the user keeps their language. The flag
            // sits in the deleted section, so the reset happens once.
            if (oRegistry.GetInt("", "DeleteUserSettingsFromRegistry", 0) == 1)
            {
                cLanguage = oRegistry.GetString("", "Language", "");
                oRegistry.DeleteSection("");
                if (! Empty(cLanguage))
                {
                    oRegistry.WriteString("", "Language", cLanguage);
                }
            }
            else if (oRegistry.GetInt("Windows", "DeleteUserWindowPlacementFromRegistry", 0) == 1)
            {
                uint i, n;
                // Each listed path is deleted if it exists and logged otherwise. Deleting the
                // Windows section afterwards also removes this list and its flag, so this cleanup
                // also runs once.
                __Array aSection = oRegistry.GetStringArray("Windows", "ListWindowPathsToDelete", new __Array(new __Usual[0]));
                n = ALen(aSection);
                for (i = 1; i <= n; i++)
                {
                    if (oRegistry.KeyExist((string)aSection[(int)i - 1]))
                    {
                        oRegistry.DeleteSection((string)aSection[(int)i - 1]);
                    }
                    else
                    {
                        DebugOutput("ERROR - unknown section. Unable to remove from registry: ", aSection[(int)i - 1]);
                    }
                }
                oRegistry.DeleteSection("Windows");
                oRegistry.DeleteSection("Dialogs");
            }

            // A stored language wins over the system culture's two-letter code. The WPF language
            // is not set yet, so a later call can still set it.
            this.SetLanguage(oRegistry.GetString("", "Language", System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName), false);

            // The whole login runs inside the constructor. When it returns, either the project
            // window has been initialized or the dispatcher is shutting down.
            this.Login();
        }

        /// <summary>
        /// Reconciles the registry or UI language with the language in the app data. If the app
        /// language is not in the table, the user is informed and the system language is applied.
        /// If the system language is not in the table, the app language is applied without asking.
        /// If both are known but differ, the user chooses. In every other case the system language
        /// is applied.
        /// </summary>
        public virtual void CheckLanguage(params __Usual[] uParameters)
        {
            string cSystemLang;
            string cAppLang;
            string cMessage;
            System.Globalization.CultureInfo oCurrentLang, oNewLang;
            bool lSetWpfLanguage = false;
            FabRegistry oRegistry;

            oRegistry = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
            cSystemLang = oRegistry.GetString("", "Language", System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName); // Get language in registry
            // Registry and ISO codes nb, nn, se and da are turned into the table's codes "no",
            // "sv" and "dk".
            if (cSystemLang == "nb" || cSystemLang == "nn")
            {
                cSystemLang = "no";
            }
            else if (cSystemLang == "se")
            {
                cSystemLang = "sv";
            }
            else if (cSystemLang == "da")
            {
                cSystemLang = "dk";
            }
            cAppLang = this.oAppData.Language;

            // GetLang returns null for any code that has no table entry.
            if (! Empty(cAppLang) && Empty((object)this.GetLang(cAppLang)))
            {
                cMessage = StringMerge(Language.GetLang("LANG_UNSUPPORTED_LANGUAGE"), cAppLang);
                new VO.InfoBox(__Usual._NIL, Language.GetLang("LANG_LANGUAGE"), cMessage).Show();
            }
            else if (! Empty(cAppLang) && ! (cSystemLang == cAppLang))
            {
                oCurrentLang = this.GetLang(cSystemLang);
                oNewLang = this.GetLang(cAppLang);
                if (Empty((object)oCurrentLang))
                {
                    this.SetLanguage(cAppLang, true);
                    lSetWpfLanguage = true;
                }
                else if (System.Windows.MessageBox.Show(StringMergeArray(Language.GetLang("LANG_CHANGE_LANGUAGE"), new __Array(new __Usual[] {
                                            oCurrentLang.DisplayName,
                                            oNewLang.DisplayName })),
                                            Language.GetLang("LANG_LANGUAGE"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                {
                    this.SetLanguage(cAppLang, true);
                    lSetWpfLanguage = true;
                }
            }
            // Every path that did not apply the app language applies the system language with the
            // WPF flag set. The WPF language is therefore fixed here unless an earlier call
            // already fixed it.
            if (! lSetWpfLanguage)
            {
                this.SetLanguage(cSystemLang, true);
            }
        }

        /// <summary>
        /// The strength rules come from PasswordCheck, built from the current app data.
        /// </summary>
        public virtual bool CheckPassword(string cUnsecurePassword)
        {
            PasswordCheck oPasswordCheck = new PasswordCheck(this.oAppData);
            return oPasswordCheck.IsStrongPassword(cUnsecurePassword);
        }

        /// <summary>
        /// The base only logs. Login calls this first among the three set-up steps after a
        /// successful login.
        /// </summary>
        public virtual void InitManagers(Project oProject)
        {
            DebugOutput("ERROR: Must be overwritten");
        }

        /// <summary>
        /// The base only logs. It is called last in Login, after the app data actions are
        /// initialized.
        /// </summary>
        public virtual void InitProjectWindow(Project oProject)
        {
            DebugOutput("ERROR: Must be overwritten");
        }

        public virtual void Login()
        {
            MessageBoxService oMessageBoxService = new MessageBoxService();
            LoginExceptionHandler loginExceptionHandler = new LoginExceptionHandler();
            LoginViewModel oLoginViewModel = new LoginViewModel("galteNix", this.oProjectLoginService, oMessageBoxService, loginExceptionHandler);
            Window oLoginWindow = new LoginWindow();
            Project oProject;

            // An auto-login skips the dialog entirely.
            if (oLoginViewModel.AutoLogin)
            {
                oLoginViewModel.OnAutoLogin();
            }
            else
            {
                DialogHelper.ShowDialog(oLoginWindow, oLoginViewModel, true);
            }

            oProject = (Project)oLoginViewModel.SelectedProject;
            // No selected project means the login produced no session, so the application shuts
            // down before any state is stored.
            if (oProject == null)
            {
                System.Windows.Application.Current.Dispatcher.InvokeShutdown();
                return;
            }

            this.oAppData = (Torvoza.Galtenix.Classes.AppData)oLoginViewModel.AppData;
            this.oLoggedInUser = oLoginViewModel.User;
            // The current project is set before the password check and the Init calls so that they
            // can see it.
            ProjectBase.CurrentInstance = oProject;

            // OIDC logins skip the password strength check.
            if (!oLoginViewModel.OidcLogin && !this.CheckPassword(oLoginViewModel.Password))
            {
                // Waited for off the UI thread (its await would come back to the blocked thread);
                // the change ends the process.
                var oChangePassword = Frontend.Infrastructure.DI.Container.Instance.Get<ChangePassword>();
                System.Threading.Tasks.Task.Run(() => oChangePassword.StartAsync()).GetAwaiter().GetResult();
            }

            // After an auto-login, the language chosen in the constructor stays as it is and the
            // WPF language is not set here.
            if (! oLoginViewModel.AutoLogin)
            {
                this.CheckLanguage();
            }

            // The project window is created last, after the managers and the app data actions
            // exist.
            this.InitManagers(oProject);
            this.oAppData.InitActions();
            this.InitProjectWindow(oProject);
            return;
        }

        private void SetLanguage(string cLangID, bool lSetWpfLang)
        {
            System.Globalization.CultureInfo oLang;
            oLang = this.GetLang(cLangID);
            if (Empty((object)oLang))
            {
                // The fallback is entry 4 of aLangs, en-US, used when the code is unknown or
                // empty.
                oLang = (System.Globalization.CultureInfo)__Usual.ToObject(((IIndexer)aLangs[3])[0]);
            }

            // old VO code
            XSharp.Core.Functions.SetThousandSep(XSharp.Core.Functions.Asc(oLang.NumberFormat.NumberGroupSeparator));
            // Only the first character of each separator is used. For de-DE, for example, the
            // group separator becomes '.' and the decimal separator ','.
            XSharp.Core.Functions.SetDecimalSep(XSharp.Core.Functions.Asc(oLang.NumberFormat.NumberDecimalSeparator));
            System.Threading.Thread.CurrentThread.CurrentCulture = oLang;
            System.Threading.Thread.CurrentThread.CurrentUICulture = oLang;
            // The default thread cultures also cover threads started later, not just this one.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = oLang;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = oLang;

            // New WPF Code
            if (lSetWpfLang && lXmlLanguageNotSet)
            {
                lXmlLanguageNotSet = false;

                // Every FrameworkElement's default Language becomes the culture's IETF tag, for
                // example "de-DE", which WPF uses when formatting bound values.
                FrameworkElement.LanguageProperty.OverrideMetadata(
                   typeof(FrameworkElement),
                   new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(oLang.IetfLanguageTag)));
            }
            return;
        }

        private System.Globalization.CultureInfo GetLang(string cLangID)
        {
            if (cLangID == "nb" || cLangID == "nn")
            {
                cLangID = "no";
            }
            int nPos = 0;
            int nCount = (int)ALen(aLangs);
            // The nPos == 0 condition stops the scan at the first match. For "en", that is the
            // en-US entry, ahead of en-GB and en-AU.
            for (int i = 1; i <= nCount && nPos == 0; i++)
            {
                IIndexer x = aLangs[i - 1];
                if (x[1] == cLangID || IVarGet(__Usual.ToObject(x[0]), "TwoLetterISOLanguageName") == cLangID)
                {
                    nPos = i;
                }
            }
            if (nPos > 0)
            {
                return (System.Globalization.CultureInfo)__Usual.ToObject(((IIndexer)aLangs[nPos - 1])[0]);
            }
            return null;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null until Login succeeds, and CheckLanguage and CheckPassword read it.
        /// </summary>
        protected Torvoza.Galtenix.Classes.AppData oAppData;
        protected Domain.User oLoggedInUser;
        protected __Array aLangs;
        protected string cIllegalAsciiCharacters;
        private bool lXmlLanguageNotSet;

        #endregion

        #region Properties

        public virtual Torvoza.Galtenix.Classes.AppData Appdata
        {
            get
            {
                return this.oAppData;
            }
        }

        public virtual Domain.User LoggedInUser
        {
            get
            {
                return this.oLoggedInUser;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Set by the constructor before Login runs, which passes it to the login view model.
        /// </summary>
        public IProjectLoginService oProjectLoginService;

        #endregion
    }
}
