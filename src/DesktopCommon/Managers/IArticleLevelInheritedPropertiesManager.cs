using System.Collections.Generic;
using Domain;

namespace Desktop.Common.Managers
{
    /// <summary>
    /// The properties articles take over from their article level; the specification forms show
    /// the articles' DynGui fields through the view filter it gives.
    /// </summary>
    public interface IArticleLevelInheritedPropertiesManager
    {
        /// <summary>The view filter for the articles' specification form; null shows every field.</summary>
        IViewFilter GetViewFilter(IList<Article> articles);
    }
}
