using Domain.DynGui;

namespace Galtenix.Tests.Support;

/// <summary>A project's window caches when no dynamic form is laid out but the Midafen or tender form a test gives: the windows add no other dynamic tabs.</summary>
internal sealed class NoWindowCaches : IWindowCacheProvider
{
    public WindowCache MidafenWindowCache { get; init; } = null!;
    public WindowCache RdsWindowCache => null!;
    public WindowCache ArticleTypeWindowCache => null!;
    public WindowCache ArticleWindowCache { get; init; } = null!;
    public WindowCache ArticleInstanceWindowCache => null!;
    public WindowCache FunctionProgramWindowCache { get; init; } = null!;
    public WindowCache SystemWindowCache => null!;
    public WindowCache TenderWindowCache { get; init; } = null!;
    public WindowCache ReportWindowCache => null!;
}
