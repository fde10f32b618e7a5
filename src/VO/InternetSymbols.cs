/*
 * Creates a fixed set of XSharp symbol objects once, in static field initializers, so internal
 * code can refer to each by field rather than building it from text.
 */
using XSharp;

//KEYWORDS
internal static class InternetSymbols
{
    #pragma warning disable 414
    /// <summary>
    /// Each readonly field is set when the class is first initialized and cannot be reassigned
    /// afterwards.
    /// </summary>
    internal static readonly XSharp.__Symbol _cstorage = new XSharp.__Symbol("CSTORAGE");
    internal static readonly XSharp.__Symbol _window = new XSharp.__Symbol("WINDOW");
    internal static readonly XSharp.__Symbol _handle = new XSharp.__Symbol("HANDLE");
    internal static readonly XSharp.__Symbol _notify = new XSharp.__Symbol("NOTIFY");
    internal static readonly XSharp.__Symbol _cnews = new XSharp.__Symbol("CNEWS");
    internal static readonly XSharp.__Symbol _cemail = new XSharp.__Symbol("CEMAIL");
    internal static readonly XSharp.__Symbol _internetstatus = new XSharp.__Symbol("INTERNETSTATUS");
    #pragma warning restore 414
}
