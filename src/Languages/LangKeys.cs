namespace Languages
{
    /// <summary>
    /// Language keys of the client's start-up and add-on installation messages.
    /// </summary>
    public static class LangKeys
    {
        public const string LANG_ACHICAD_ADDON_NOT_INSTALLED = nameof(LANG_ACHICAD_ADDON_NOT_INSTALLED);
        public const string LANG_ADDON_INSTALLATION_ERROR_HEADER = nameof(LANG_ADDON_INSTALLATION_ERROR_HEADER);
        public const string LANG_ADDON_INSTALLATION_GENERAL_ERROR = nameof(LANG_ADDON_INSTALLATION_GENERAL_ERROR);
        public const string LANG_CHANGE_PASSWORD = nameof(LANG_CHANGE_PASSWORD);
        public const string LANG_CHANGE_PASSWORD_NOTICE = nameof(LANG_CHANGE_PASSWORD_NOTICE);
        public const string LANG_INSTALL_ARCHICAD_PLUGIN = nameof(LANG_INSTALL_ARCHICAD_PLUGIN);
        public const string LANG_INSTALL_ARCHICAD_QUESTION = nameof(LANG_INSTALL_ARCHICAD_QUESTION);
        public const string LANG_REMEMBER_CHOICE = nameof(LANG_REMEMBER_CHOICE);
    }
}
