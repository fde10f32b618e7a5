/*
 * Declares one call for each window kind that invalidates the window cache kept for that kind.
 */
namespace Domain.DynGui
{
    public interface IWindowCacheManager
    {
        void InvalidateArticleWindowCache();

        void InvalidateTenderWindowCache();

        void InvalidateFunctionProgramWindowCache();

        void InvalidateRdsWindowCache();

        void InvalidateReportWindowCache();

        void InvalidateSystemWindowCache();

        void InvalidateMidafenWindowCache();
    }
}
