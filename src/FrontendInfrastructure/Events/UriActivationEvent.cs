namespace Frontend.Infrastructure.Events
{
    /// <summary>
    /// A galtenix action URI handed to this client (at start or by another process). The handler
    /// that takes it sets UriParsedOk, or ErrorMsg when the URI cannot be used.
    /// </summary>
    public sealed class UriActivationEvent
    {
        public string Uri { get; set; }

        public bool UriParsedOk { get; set; }

        public string ErrorMsg { get; set; }
    }
}
