using System.Collections.Generic;

namespace Domain.DynGui
{
    /// <summary>One flag (tab) of a DynGuiModel with the groups shown on it.</summary>
    public class Flag
    {
        public Flag(DynGuiFlag dynGuiFlag)
        {
            DynGuiFlag = dynGuiFlag;
            Groups = new List<Group>();
        }

        public DynGuiFlag DynGuiFlag { get; }

        public string FlagNumber => DynGuiFlag.FlagNo;

        public string Name => DynGuiFlag.Name;

        public IList<Group> Groups { get; }
    }
}
