/*
 * Exposes one read-only WindowCache for each window kind, with separate caches for article types,
 * articles and article instances.
 */
namespace Domain.DynGui
{
    public interface IWindowCacheProvider
    {
        WindowCache RdsWindowCache { get; }

        WindowCache ArticleTypeWindowCache { get; }

        WindowCache ArticleWindowCache { get; }

        WindowCache ArticleInstanceWindowCache { get; }

        WindowCache FunctionProgramWindowCache { get; }

        WindowCache SystemWindowCache { get; }

        WindowCache TenderWindowCache { get; }

        WindowCache ReportWindowCache { get; }

        WindowCache MidafenWindowCache { get; }
    }
}
