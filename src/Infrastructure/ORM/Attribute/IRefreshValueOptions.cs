using System.Collections.Generic;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// Implemented by fields whose allowed values depend on the items currently being edited.
    /// </summary>
    public interface IRefreshValueOptions
    {
        void RefreshValueOptions(IEnumerable<IParametricItem> forItems);

        /// <summary>
        /// The values allowed for the items; <paramref name="refreshForAll"/> asks for the options
        /// of every item of the kind, which these fields do not tell apart.
        /// </summary>
        void RefreshValueOptions(IEnumerable<IParametricItem> forItems, bool refreshForAll) => RefreshValueOptions(forItems);
    }
}
