/*
 * Holds one group of a dynamic layout in memory: its number, position, frame and help settings,
 * the flag that owns it and an ordered list of its group elements. Setters raise HasChanged only
 * when a value really differs. Creating, appending and copying elements all end in
 * AddGroupElement, which re-sorts after every add. Moving the group to another flag notifies the
 * EnableDisableManager about every contained field and both flags. It then renumbers the group
 * under its new flag and leaves a MovedGroup on the manager that holds the matching database
 * update.
 */
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using System;
using System.Collections.Generic;

using global::System.Globalization;
using System.Linq;

namespace Domain.DynGui
{
    public class GroupCache : DynDataCache, IGroupDefinition
    {
        #region Fields

        /// <summary>
        /// Template name given to elements made by CreateChild.
        /// </summary>
        private const string DefaultGroupElementXslTemplate = "element";

        /// <summary>
        /// Kept sorted by Position, then by element number, after every AddGroupElement; readonly,
        /// so the list instance itself is never replaced.
        /// </summary>
        readonly List<GroupElementCache> groupElements;

        FlagCache flag;
        bool frame;
        string groupNo;
        string helpText;
        int columnPosition;
        int rowPosition;

        #endregion


        #region Construction

        public GroupCache(FlagCache flag, string groupNo, bool frame, string helpText, string label, int columnPosition, int rowPosition, string template) :
            base(label, template, rowPosition)
        {
            this.flag = flag;
            this.groupNo = groupNo;
            this.frame = frame;
            this.helpText = helpText;
            this.columnPosition = columnPosition;
            this.rowPosition = rowPosition;

            // The element list starts empty and is filled afterwards through AddGroupElement or
            // CreateChild.
            this.groupElements = new List<GroupElementCache>();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Returns a fresh list on every call, so callers may add or remove elements while
        /// iterating the result without breaking the enumeration.
        /// </summary>
        public override IEnumerable<DynDataCache> Children => new List<DynDataCache>(GroupElements);

        public int ColumnPosition
        {
            get { return columnPosition; }
            set
            {
                // An equal value returns early, so HasChanged is only ever raised by a real change
                // and never reset here.
                if (columnPosition == value)
                    return;

                columnPosition = value;
                HasChanged = true;
            }
        }

        public IEnumerable<GroupElementCache> GroupElements
        {
            get { return groupElements; }
        }

        IEnumerable<IElementDefinition> IElementsGroup.GroupElements => GroupElements;

        public FlagCache Flag
        {
            get { return flag; }
        }

        public string GroupNo
        {
            get { return groupNo; }
            set
            {
                if (groupNo == value)
                    return;

                groupNo = value;
                HasChanged = true;
            }
        }

        public string HelpText
        {
            get { return helpText; }
            set
            {
                if (helpText == value)
                    return;

                helpText = value;
                HasChanged = true;
            }
        }

        public bool IsFramed
        {
            get { return frame; }
            set
            {
                // An unchanged value keeps an earlier edit's HasChanged (the layout editor's
                // group pane writes every bound value back).
                HasChanged |= frame != value;
                frame = value;
            }
        }

        /// <summary>
        /// The flag number and the group number are joined as plain text, e.g. flag "1" and group
        /// "20" give "120".
        /// </summary>
        public override string No => flag.FlagNo + groupNo;

        public override DynDataCache Parent => flag;

        public int RowPosition
        {
            get { return rowPosition; }
            set
            {
                if (rowPosition == value)
                    return;

                rowPosition = value;
                HasChanged = true;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Sorting right after the add keeps groupElements in display order; an element whose
        /// Position duplicates another is placed by its number string.
        /// </summary>
        public void AddGroupElement(GroupElementCache element)
        {
            groupElements.Add(element);

            SortChildren();
        }

        /// <summary>
        /// Whatever Position the child had is replaced with the next free one; the cast throws
        /// InvalidCastException for anything that is not a GroupElementCache.
        /// </summary>
        public override void AppendChild(DynDataCache child)
        {
            child.Position = GetNextAvailablePosition();
            AddGroupElement((GroupElementCache)child);
        }

        public override DynDataCache CopyCache(int copyIndex, EnableDisableManager manager)
        {
            var groupCopy = flag.CreateGroup();

            groupCopy.CopyFrom(this, manager);
            // The label is set after CopyFrom so it overrides the copied one: "Main" with
            // copyIndex 2 becomes "Main 2", and a null label becomes an empty string.
            groupCopy.Label = Label != null
                                  ? $"{Label} {copyIndex}"
                                  : string.Empty;

            return groupCopy;
        }

        public override void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager)
        {
            // Requires an exact type match, so a subclass of GroupCache is rejected too.
            if (copyFrom.GetType() != typeof(GroupCache))
                throw new ArgumentException("GroupCache.CopyFrom() CopyFrom has invalid type: '" + copyFrom.GetType().Name + "'", nameof(copyFrom));

            var fromGroup = (GroupCache)copyFrom;

            // Values go through the property setters, so HasChanged is raised for each one that
            // differs.
            GroupNo = fromGroup.GroupNo;
            IsFramed = fromGroup.IsFramed;
            HelpText = fromGroup.HelpText;
            Label = fromGroup.Label;
            Template = fromGroup.Template;
            ColumnPosition = fromGroup.ColumnPosition;

            // Each source element gets a new element appended to this group and deep-copied into
            // it; elements already here are kept, not replaced.
            foreach (GroupElementCache element in fromGroup.Children.AsList())
                CreateGroupElement().CopyFrom(element, manager);
        }

        public override DynDataCache CreateChild()
        {
            // A new element starts with no number, label or help text and is flagged IsNew.
            var groupElement =
                new GroupElementCache(this, null, null, null, 0, DefaultGroupElementXslTemplate, 0, ElementType.TypeOnly)
                {
                    IsNew = true
                };
            groupElement.Position = GetNextAvailablePosition();
            AddGroupElement(groupElement);

            return groupElement;
        }

        public GroupElementCache CreateGroupElement()
        {
            return (GroupElementCache)CreateChild();
        }

        public string GetAvailableGroupElementNo(GroupElementCache newGroupElement)
        {
            // The element itself is excluded so that its own current number cannot block it; every
            // other element's number must parse as an integer, or int.Parse throws.
            var elementsNos = groupElements.Where(ge => (ge != newGroupElement)).Select(ge => int.Parse(ge.GroupElementNo)).ToList();

            // The search starts at 10 and climbs by one: with siblings 10, 11 and 13, the result
            // is "12".
            var number = 10;
            while (true)
            {
                if (elementsNos.Contains(number))
                    number++;
                else
                {
                    return number.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public override void PrintContent()
        {
            foreach (var item in groupElements)
            {
                item.PrintContent();
            }
        }

        public override void RemoveChild(DynDataCache child)
        {
            // Removal is by reference and drops every occurrence; an unknown child leaves the list
            // unchanged.
            groupElements.RemoveAll(e => e == child);
        }

        public void RemoveDeletedGroupElements()
        {
            groupElements.RemoveAll(e => e.IsDeleted);
        }

        public override void SetNewParent(DynDataCache newParent, EnableDisableManager manager)
        {
            // The old flag and old number are captured before anything changes, because MovedGroup
            // needs them for its WHERE clause.
            var oldFlag = flag;
            var oldGroupNo = groupNo;
            var newFlag = (FlagCache)newParent;

            // Every field is reported as moved with the flag-crossing argument fixed to true,
            // while the group still points at its old flag.
            foreach (var groupElement in groupElements)
            {
                foreach (var field in groupElement.Fields)
                {
                    manager.NotifyFieldWasMoved(field, true);
                }
            }

            manager.NotifyFlagWasChanged(oldFlag);
            manager.NotifyFlagWasChanged(newFlag);

            // The flag must be swapped before GetAvailableGroupNo and MovedGroup, because both
            // read the new flag.
            flag = newFlag;

            GroupNo = flag.GetAvailableGroupNo(this);
            manager.MovedDynDataCache = new MovedGroup(this, oldFlag, flag, oldGroupNo, manager.GroupTableName);
        }

        public override void SortChildren()
        {
            // Equal Positions are ordered by an ordinal comparison of the number strings, so "10"
            // sorts before "9".
            groupElements.Sort((e1, e2) => e1.Position != e2.Position
                                               ? e1.Position.CompareTo(e2.Position)
                                               : string.Compare(e1.GroupElementNo, e2.GroupElementNo, StringComparison.Ordinal));
        }

        #endregion
    }
}
