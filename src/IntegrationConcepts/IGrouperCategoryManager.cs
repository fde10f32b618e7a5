/*
 * Answers whether the category with the given name is selected for grouping.
 */
namespace Integration.Concepts
{
    public interface IGrouperCategoryManager
    {
        bool HasCategorySelectedForGrouping(string name);
    }
}
