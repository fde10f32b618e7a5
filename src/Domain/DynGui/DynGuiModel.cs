using System.Collections.Generic;
using System.Linq;

namespace Domain.DynGui
{
    /// <summary>
    /// A read view of one DynGui definition: flags, their groups, group elements and fields. Built
    /// from a loaded WindowCache, or put together by hand from flags of another model.
    /// </summary>
    public class DynGuiModel
    {
        public DynGuiModel()
        {
            Flags = new List<Flag>();
        }

        public DynGuiModel(WindowCache window) : this()
        {
            foreach (var flagCache in window.Flags)
            {
                var flag = new Flag(new DynGuiFlag
                {
                    FlagNo = flagCache.FlagNo,
                    Name = flagCache.Name,
                    Placement = flagCache.Placement
                });
                foreach (var groupCache in flagCache.Groups)
                    flag.Groups.Add(new Group(flag, groupCache));
                Flags.Add(flag);
            }
        }

        public IList<Flag> Flags { get; }

        /// <summary>The flag with the given number, or null when the model has none.</summary>
        public Flag GetFlag(string flagNumber)
        {
            return Flags.FirstOrDefault(f => f.FlagNumber == flagNumber);
        }

        /// <summary>The field with the given numbers, or null when the model has none.</summary>
        public Field GetField(string flagNumber, string groupNumber, string groupElementNumber, string fieldNumber)
        {
            return GetFlag(flagNumber)?.Groups.FirstOrDefault(g => g.GroupNumber == groupNumber)
                ?.GroupElements.FirstOrDefault(e => e.GroupElementNumber == groupElementNumber)
                ?.Fields.FirstOrDefault(f => f.FieldNumber == fieldNumber);
        }
    }
}
