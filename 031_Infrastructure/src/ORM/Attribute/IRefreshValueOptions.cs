using System.Collections.Generic;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// Implemented by fields whose allowed values depend on the items currently being edited.
    /// </summary>
    public interface IRefreshValueOptions
    {
        void RefreshValueOptions(IEnumerable<IParametricItem> forItems);
    }
}
