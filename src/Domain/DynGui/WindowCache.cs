/*
 * Holds one dynamic window as a list of flag caches, each holding groups, group elements and
 * fields, and serves it both as a DynDataCache tree node and through IDynGui. New flags come from
 * CreateChild, which gives each one a position and keeps the list sorted. A copy rebuilds the
 * flags one by one in a fresh WindowCache, optionally keeping only chosen flag numbers. Lookups
 * walk from flag to group to group element to field and return null at the first level that is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.DynGUI;
using Infrastructure.Extensions;

namespace Domain.DynGui
{
    public class WindowCache : DynDataCache, IDynGui
    {
        private const string DefaultXslTemplateFlag = "flag";
        /// <summary>
        /// Kept sorted by Position and then FlagNo after every add or copy. Children and Flags hand
        /// out new lists, so editing those lists leaves this one untouched.
        /// </summary>
        private readonly List<FlagCache> flags;

        /// <summary>Used to represent an empty/non-existing window, i.e. this should be the default value for a WindowCache variable.
        /// </summary>
        public static WindowCache Empty { get; } = new WindowCache(string.Empty, false);

        public WindowCache(string label, bool drawTabs)
            : base(label, null, 0)
        {
            DrawTabs = drawTabs;
            flags = new List<FlagCache>();
        }

        public override IEnumerable<DynDataCache> Children => new List<DynDataCache>(flags);

        public bool DrawTabs { get; private set; }

        public IList<FlagCache> Flags => flags.Select(f => f).ToList();

        public string Type => Label;

        /// <summary>
        /// The explicit IDynGui view builds yet another list, casting each flag to IFlagDefinition.
        /// </summary>
        IList<IFlagDefinition> IDynGui.Flags => Flags.Cast<IFlagDefinition>().ToList();

        public void AddFlag(FlagCache flag)
        {
            flags.Add(flag);
            // Re-sorts straight away, so lookups, printing and copies see the flags in position
            // order.
            SortChildren();
        }

        public override void AppendChild(DynDataCache child)
        {
            // The child's own Position is overwritten, and a child that is not a FlagCache makes
            // the cast throw.
            child.Position = GetNextAvailablePosition();
            AddFlag((FlagCache)child);
        }

        public override DynDataCache CopyCache(int copyIndex, EnableDisableManager manager)
        {
            var result = new WindowCache(Label, DrawTabs);
            result.CopyFrom(this, manager);
            return result;
        }

        public DynDataCache CopyCache(int copyIndex, EnableDisableManager manager, IList<string> flagNumbers)
        {
            var result = new WindowCache(Label, DrawTabs);
            result.CopyFrom(this, manager, flagNumbers);
            return result;
        }

        public override void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager)
        {
            CopyFrom(copyFrom, manager, null);
        }

        public void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager, IList<string> flagNumbers)
        {
            // Needs an exact type match, so a subclass of WindowCache is rejected as well.
            if (copyFrom.GetType() != typeof(WindowCache))
            {
                throw new ArgumentException($"WindowCache.CopyFrom() CopyFrom has invalid type: '{copyFrom.GetType().Name}'", nameof(copyFrom));
            }

            var children = ((WindowCache)copyFrom).Children.AsList();
            // Null copies every flag, while an empty list copies none; FlagNo must match exactly.
            if (flagNumbers != null)
            {
                children = children.Where(c => flagNumbers.Contains(((FlagCache)c).FlagNo)).ToList();
            }
            foreach (FlagCache child in children)
            {
                // CreateFlag adds an empty flag to this window, which is then filled from the
                // source flag.
                CreateFlag().CopyFrom(child, null);
            }

            // Sorts once more, so the order follows whatever positions the copied flags end up
            // with.
            SortChildren();
        }

        public override DynDataCache CreateChild()
        {
            // The new flag is marked IsNew, placed at the next free position and given
            // DefaultXslTemplateFlag.
            var result = new FlagCache(this, string.Empty, null, false, 0, DefaultXslTemplateFlag) { IsNew = true, Position = GetNextAvailablePosition() };
            AddFlag(result);
            return result;
        }

        public FlagCache CreateFlag()
        {
            return (FlagCache)CreateChild();
        }

        public FieldCache GetField(string flagNo, string groupNo, string groupElementNo, string fieldNo)
        {
            // Goes through GetGroupElement, GetGroup and GetFlag in turn, so a missing flag, group
            // or element yields null rather than an exception.
            var groupElement = GetGroupElement(flagNo, groupNo, groupElementNo);
            if (groupElement == null)
            {
                return null;
            }

            return groupElement.Fields.FirstOrDefault(f => f.FieldNo == fieldNo);
        }

        public FieldCache GetFieldByGuid(string guid)
        {
            // Searches every field of every flag in list order and returns the first whose Guid
            // matches, or null.
            return flags.SelectMany(x => x.Groups).SelectMany(x => x.GroupElements).SelectMany(x => x.Fields).FirstOrDefault(x => x.Guid == guid);
        }

        public FlagCache GetFlag(string flagNo)
        {
            return Flags.FirstOrDefault(f => f.FlagNo == flagNo);
        }

        public IList<FlagCache> GetFlagsWithPlacement(string placement)
        {
            // Compares Placement by plain string equality, so a value that differs only in case
            // counts as a miss.
            return Flags.Where(f => f.Placement == placement).ToList();
        }

        public GroupCache GetGroup(string flagNo, string groupNo)
        {
            var flag = GetFlag(flagNo);
            if (flag == null)
            {
                return null;
            }

            return flag.Groups.FirstOrDefault(g => g.GroupNo == groupNo);
        }

        public GroupElementCache GetGroupElement(string flagNo, string groupNo, string groupElementNo)
        {
            var group = GetGroup(flagNo, groupNo);
            if (group == null)
            {
                return null;
            }

            return group.GroupElements.FirstOrDefault(e => e.GroupElementNo == groupElementNo);
        }

        public override void PrintContent()
        {
            for (int counter = 0; counter < flags.Count; counter++)
            {
                flags[counter].PrintContent();
            }
        }

        public override void RemoveChild(DynDataCache child)
        {
            // Removes every entry for which == holds with child; the rest keep their order, so no
            // re-sort is needed.
            flags.RemoveAll(f => f == child);
        }

        public void RemoveDeletedFlags()
        {
            // Drops all flags marked IsDeleted.
            flags.RemoveAll(f => f.IsDeleted);
        }

        public override void SetNewParent(DynDataCache newParent, EnableDisableManager manager)
        {
            throw new NotImplementedException();
        }

        public override void SortChildren()
        {
            // Example: flags at positions 1 ("B"), 1 ("A") and 0 ("C") sort as C, A, B. FlagNo is
            // compared ordinally, so "10" comes before "9".
            flags.Sort((f1, f2) =>
            {
                if (f1.Position != f2.Position)
                {
                    return f1.Position.CompareTo(f2.Position);
                }
                return string.Compare(f1.FlagNo, f2.FlagNo, StringComparison.Ordinal);
            });
        }
    }
}
