namespace Languages
{
    /// <summary>
    /// Language keys of the session messages.
    /// </summary>
    public static class LNG
    {
        public const string LANG_ARE_YOU_SURE = nameof(LANG_ARE_YOU_SURE);
        public const string LANG_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_GALTENIX = nameof(LANG_ARE_YOU_SURE_YOU_WANT_TO_CLOSE_GALTENIX);
        public const string LANG_YOUR_SESSION_HAS_EXPIRED_SO_THE_APPLICATION_WILL_CLOSE = nameof(LANG_YOUR_SESSION_HAS_EXPIRED_SO_THE_APPLICATION_WILL_CLOSE);
    }
}
