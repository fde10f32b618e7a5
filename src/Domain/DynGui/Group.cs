using System.Collections.Generic;
using System.Linq;

namespace Domain.DynGui
{
    /// <summary>One group of a flag in a DynGuiModel.</summary>
    public class Group
    {
        public Group(Flag flag, GroupCache groupCache)
        {
            Flag = flag;
            GroupCache = groupCache;
            IsFramed = groupCache.IsFramed;
            GroupElements = groupCache.GroupElements.Select(e => new GroupElement(this, e)).ToList();
        }

        public Flag Flag { get; }

        public GroupCache GroupCache { get; }

        public string GroupNumber => GroupCache.GroupNo;

        public string Label => GroupCache.Label;

        /// <summary>Whether the group is drawn in a frame; starts as the definition says.</summary>
        public bool IsFramed { get; set; }

        public IList<GroupElement> GroupElements { get; }
    }
}
