namespace Domain.DynGui
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Linq;
    using Infrastructure.Classes;
    using Infrastructure.DynGUI;
    using Infrastructure.Extensions;
    
    /// <summary>Contains information for a flag/statusflag </summary>
    public class FlagCache : DynDataCache, IFlagDefinition
    {
        /// <summary>Default DynGui XSL template for groups</summary>
        private const string DefaultGroupXslTemplate = "group";

        private readonly WindowCache window;
        private readonly List<GroupCache> groups;

        private string name;
        private bool enabled;
        private string flagNo;
        private string placement;

        /// <summary>Initializes a new instance of the <see cref="FlagCache" /> class.</summary>
        /// <param name="window">The <see cref="WindowCache" /></param>
        /// <param name="name">The name</param>
        /// <param name="flagNo">The flag No</param>
        /// <param name="enabled">The enabled flag</param>
        /// <param name="position">The position in the set of flags in the window</param>
        /// <param name="template">The template (XSL.name)</param>
        public FlagCache(WindowCache window, string name, string flagNo, bool enabled, int position, string template)
        : base(name, template, position)
        {
            this.window = window;
            this.name = name;
            this.flagNo = flagNo;
            this.enabled = enabled;
            placement = string.Empty;
            groups = new List<GroupCache>();
        }

        /// <summary>Gets all direct children</summary>
        public override IEnumerable<DynDataCache> Children
        {
            // Returns a snapshot copy, so callers may add or remove groups while they iterate over
            // it.
            get { return new List<DynDataCache>(groups); }
        }

        /// <summary>
        /// Gets the layout of the groups for that specific flag
        /// It gives a 2D list of lists of groups as all the groups for the specific flag
        /// in their 'raw' form.
        /// </summary>
        public IList<IList<GroupCache>> Columns
        {
            // Groups are sorted in place first, because the grouping below relies on equal
            // ColumnPosition values being adjacent. For example, columns 1,1,2 become
            // [[g1,g2],[g3]]. No groups give an empty list.
            get
            {
                IList<IList<GroupCache>> columns = new List<IList<GroupCache>>();
                IList<GroupCache> currentColumn = null;

                // Required for resolving issue if the groups will not be sorted
                // until the event reaches here
                this.SortChildren();
                GroupCache prevGroupCache = null;
                foreach (var groupCache in this.groups)
                {
                    if (prevGroupCache == null)
                    {
                        currentColumn = new List<GroupCache> { groupCache };
                        columns.Add(currentColumn);
                    }
                    else if (prevGroupCache.ColumnPosition == groupCache.ColumnPosition)
                    {
                        currentColumn.Add(groupCache);
                    }
                    else
                    {
                        currentColumn = new List<GroupCache> { groupCache };
                        columns.Add(currentColumn);
                    }
                    
                    prevGroupCache = groupCache;
                }

                return columns;
            }
        }

        /// <summary>Gets or sets a value indicating whether the enabled flag is active </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }

            set
            {
                if (enabled == value)
                {
                    return;
                }

                enabled = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the flag no </summary>
        public string FlagNo
        { 
            get
            {
                return flagNo;
            }

            set
            {
                if (flagNo == value)
                {
                    return;
                }

                flagNo = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the groups</summary>
        IList<IGroupDefinition> IFlagDefinition.Groups => this.groups.OfType<IGroupDefinition>().ToList();

        /// <summary>Gets the groups</summary>
        public IList<GroupCache> Groups
        {
            get { return groups; }
        }

        /// <summary>Gets or sets the name </summary>
        public override string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                HasChanged = true;
                // Keeps the base Label equal to the name. Renaming a flag therefore also renames
                // the text shown for it.
                Label = name;
            }
        }

        /// <summary>Gets the flag no</summary>
        public override string No
        {
            get { return flagNo; }
        }

        /// <summary>Gets the parent</summary>
        public override DynDataCache Parent
        {
            get { return window; }
        }

        /// <summary>Gets or sets the placement</summary>
        public string Placement
        {
            get
            {
                return placement;
            }

            set
            {
                if (placement == value)
                {
                    return;
                }

                placement = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the cache window</summary>
        public WindowCache Window
        {
            get { return window; }
        }

        /// <summary>Adds a new group cache </summary>
        /// <param name="newGroup">A new <see cref="GroupCache" /></param>
        public void AddGroup(GroupCache newGroup)
        {
            groups.Add(newGroup);

            // Sorted on every add so that Groups and Columns keep the column/row order.
            SortChildren();
        }

        public override void AppendChild(DynDataCache child)
        {
            var newGroupCache = (GroupCache)child;

            // The group goes into the right-most column. Its row is one more than the highest row
            // across all columns, not only across that column. With no groups it is placed at
            // column 1, row 1.
            var maxColumn = this.GetChildrenMaxColumnPosition();
            newGroupCache.ColumnPosition = (maxColumn == 0 ? 1 : maxColumn);

            var maxRow = this.GetChildrenMaxRowPosition();
            newGroupCache.RowPosition = (maxRow == 0 ? 1 : maxRow + 1);
            AddGroup(newGroupCache);
        }

        /// <summary>Copies a <see cref="DynDataCache" /> </summary>
        /// <param name="copyIndex">Index of the copy</param>
        /// <param name="manager"><see cref="EnableDisableManager">The EnabledDisabledChecker</see>, this can be null</param>
        /// <returns>The copied cache</returns>
        public override DynDataCache CopyCache(int copyIndex, EnableDisableManager manager)
        {
            var copyFlag = window.CreateFlag();

            // copy data from cache to "this"
            copyFlag.CopyFrom(this, manager);

            // Copies are renamed to the name followed by a space and the copy index, for example
            // "Flags 2". A null name gives an empty string instead.
            copyFlag.Name = name != null ? $"{name} {copyIndex}" : string.Empty;

            return copyFlag;
        }

        /// <summary>Copies data from another <see cref="DynDataCache" /> </summary>
        /// <param name="copyFrom">The <see cref="DynDataCache" /> to copy from...</param>
        /// <param name="manager"><see cref="EnableDisableManager">The EnableDisableManager</see>, can be null</param>
        public override void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager)
        {
            // the copyFrom parameter must be a flagCache!
            if (copyFrom.GetType() != typeof(FlagCache))
            {
                throw new ArgumentException("FlagCache.CopyFrom() CopyFrom has invalid type: '" + copyFrom.GetType().Name + "'", nameof(copyFrom));
            }

            var flag = (FlagCache)copyFrom;

            FlagNo = flag.FlagNo;
            Name = flag.Name;
            Enabled = flag.Enabled;
            Placement = flag.Placement;
            Template = flag.Template;

            // Each source group is copied into a new group created on this flag. The source's
            // children are taken from a snapshot.
            foreach (var childFromFlag in flag.Children.AsList())
            {
                this.CreateGroup().CopyFrom(childFromFlag, manager);
            }

            // sort items
            SortChildren();
        }

        /// <summary>Creates a new child </summary>
        /// <returns>A new group</returns>
        public override DynDataCache CreateChild()
        {
            // New groups use the default "group" template and are marked IsNew.
            var newGroup = new GroupCache(this, null, false, null, null, 1, 1, DefaultGroupXslTemplate);
            newGroup.IsNew = true;

            if (groups.Count == 0)
            {
                newGroup.ColumnPosition = 1;
                newGroup.RowPosition = 1;
            }
            else
            {
                // Unlike AppendChild, the new group goes into the left-most column, one row below
                // the highest row in any column.
                var minColumn = groups.Min(g => g.ColumnPosition);
                newGroup.ColumnPosition = minColumn;

                var maxRow = groups.Max(g => g.RowPosition);
                newGroup.RowPosition = maxRow + 1;
            }

            AddGroup(newGroup);

            return newGroup;
        }

        /// <summary>Creates a new group </summary>
        /// <returns>A new group</returns>
        public GroupCache CreateGroup()
        {
            return (GroupCache)CreateChild();
        }

        /// <summary>Gets the available group no. The "newGroup" parameter is not tested</summary>
        /// <param name="newGroup">A potential new <see cref="GroupCache" /></param>
        /// <returns>A new no</returns>
        public string GetAvailableGroupNo(GroupCache newGroup)
        {
            // Throws FormatException if any existing GroupNo is not an integer. Numbering starts
            // at 10 and takes the first unused value, so with 10 and 11 taken the result is "12".
            IList<int> existingGroupNos = groups.Where(g => g != newGroup).Select(g => int.Parse(g.GroupNo)).ToList();
            var possibleGroupNo = 10;
            while (true)
            {
                if (!existingGroupNos.Contains(possibleGroupNo))
                {
                    return possibleGroupNo.ToString(CultureInfo.InvariantCulture);
                }

                possibleGroupNo++;
            }
        }

        /// <summary>Prints the XSLT information</summary>
        public override void PrintContent()
        {
            foreach (var cacheGroup in groups)
            {
                cacheGroup.PrintContent();
            }
        }

        /// <summary>Removes the child</summary>
        /// <param name="child">The child to remove</param>
        public override void RemoveChild(DynDataCache child)
        {
            // The == here resolves to reference equality, because both sides are typed through the
            // base class.
            groups.RemoveAll(g => g == child);
        }

        /// <summary>Removes deleted groups from the flag</summary>
        public void RemoveDeletedGroups()
        {
            groups.RemoveAll(g => g.IsDeleted);
        }

        /// <summary>Moving a flag to a new parent is not supported</summary>
        /// <param name="newParent">The new parent</param>
        /// <param name="manager"><see cref="EnableDisableManager">The EnabledDisabledChecker</see>, can be null</param>
        public override void SetNewParent(DynDataCache newParent, EnableDisableManager manager)
        {
            throw new NotSupportedException();
        }

        /// <summary>Sorts the item comparer based on Column/Row/GroupNo</summary>
        public override void SortChildren()
        {
            groups.Sort((g1, g2) =>
            {
                var result = g1.ColumnPosition.CompareTo(g2.ColumnPosition);
                if (result != 0)
                {
                    return result;
                }

                result = g1.RowPosition.CompareTo(g2.RowPosition);
                if (result != 0)
                {
                    return result;
                }

                // Ties on column and row are broken by an ordinal comparison of group numbers,
                // which is textual, so "100" sorts before "20".
                return string.Compare(g1.GroupNo, g2.GroupNo, StringComparison.Ordinal);
            });
        }

        /// <summary>Gets the max column position</summary>
        /// <returns>The max column position</returns>
        private int GetChildrenMaxColumnPosition()
        {
            if (groups.Count > 0)
            {
                return groups.Max(c => c.ColumnPosition);
            }

            return 0;
        }

        /// <summary>Gets the max row position</summary>
        /// <returns>The max row position</returns>
        private int GetChildrenMaxRowPosition()
        {
            if (groups.Count > 0)
            {
                return groups.Max(c => c.RowPosition);
            }

            return 0;
        }
    }
}
