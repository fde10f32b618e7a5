using System.Collections.Generic;
using System.Linq;

namespace Domain.DynGui
{
    /// <summary>One group element of a group in a DynGuiModel.</summary>
    public class GroupElement
    {
        public GroupElement(Group group, GroupElementCache groupElementCache)
        {
            Group = group;
            GroupElementCache = groupElementCache;
            Fields = groupElementCache.Fields.Select(f => new Field(this, f)).ToList();
        }

        public Group Group { get; }

        public GroupElementCache GroupElementCache { get; }

        public string GroupElementNumber => GroupElementCache.GroupElementNo;

        public IList<Field> Fields { get; }
    }
}
