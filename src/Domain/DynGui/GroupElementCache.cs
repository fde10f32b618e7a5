/*
 * Holds one element of a group in memory: its number, label, help text, alignment, element type
 * and a sorted list of fields. It also keeps a reference to the owning GroupCache, from which its
 * composite number and display path are built. It mirrors GroupCache one level down: setters raise
 * HasChanged only on real changes, every add re-sorts the fields, and creating, appending and
 * copying fields all end in AddField. Moving the element to another group notifies the
 * EnableDisableManager about each field and the affected flags. It then renumbers the element
 * within the new group and records a MovedGroupElement on the manager.
 */
using Infrastructure.DynGUI;
using Infrastructure.Extensions;
using System;
using System.Collections.Generic;

using global::System.Globalization;
using System.Linq;
using System.Text;

namespace Domain.DynGui
{
    public class GroupElementCache : DynDataCache, IElementDefinition
    {
        #region Fields

        /// <summary>
        /// Template name given to fields made by CreateChild.
        /// </summary>
        private const string DefaultFieldXslTemplate = "field";

        /// <summary>
        /// Sorted by Position, then by field number, after each AddField.
        /// </summary>
        readonly List<FieldCache> fields;

        GroupCache group;
        ElementType elementType;
        string groupElementNo;
        string helpText;
        int ownerAlignment;

        #endregion


        #region Construction

        /// <summary>
        /// Leaves group null, so No and FullName, which both dereference the group, throw
        /// NullReferenceException on an instance built this way; elementType keeps the enum's
        /// default.
        /// </summary>
        public GroupElementCache(string label) : base(label, null, 0)
        {
            group = null;
            fields = new List<FieldCache>();
        }

        /// <summary>
        /// Behaves like the eight-argument constructor with ElementType.TypeOnly.
        /// </summary>
        public GroupElementCache(GroupCache group, string groupElementNo, string label, string helpText, int position, string template, int ownerAlignment) :
            base(label, template, position)
        {
            this.group = group;
            this.groupElementNo = groupElementNo;
            this.helpText = helpText;
            this.ownerAlignment = ownerAlignment;
            this.elementType = ElementType.TypeOnly;

            fields = new List<FieldCache>();
        }

        public GroupElementCache(GroupCache group, string groupElementNo, string label, string helpText, int position, string template, int ownerAlignment, ElementType elementType) :
            base(label, template, position)
        {
            this.group = group;
            this.groupElementNo = groupElementNo;
            this.helpText = helpText;
            this.ownerAlignment = ownerAlignment;
            this.elementType = elementType;

            fields = new List<FieldCache>();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Returns a fresh list copy, so callers may change fields while iterating it.
        /// </summary>
        public override IEnumerable<DynDataCache> Children => new List<DynDataCache>(fields);

        public ElementType ElementType
        {
            get { return elementType; }
            set
            {
                if (elementType == value)
                    return;

                elementType = value;
                HasChanged = true;
            }
        }

        public int FieldCount => fields.Count;

        public IList<FieldCache> Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// Builds a new list on each call, so adding to or removing from the returned list leaves
        /// the cache's own fields untouched.
        /// </summary>
        IList<IFieldDefinition> IElementDefinition.Fields => Fields.Cast<IFieldDefinition>().ToList();

        public string FullName
        {
            get
            {
                var strName = new StringBuilder();

                // The flag name, the group label and the element's own label are joined with " /
                // ", and any part that is null or empty is skipped.
                if (!string.IsNullOrEmpty(@group.Flag.Name))
                {
                    strName.Append(@group.Flag.Name);
                    strName.Append(" / ");
                }
                if (!string.IsNullOrEmpty(@group.Label))
                {
                    strName.Append(@group.Label);
                    strName.Append(" / ");
                }
                if (!string.IsNullOrEmpty(Label))
                {
                    strName.Append(Label);
                    strName.Append(" / ");
                }

                // Only an empty builder can be shorter than three characters, because each
                // appended part adds at least four; it is returned as is.
                if (strName.Length < 3)
                    return strName.ToString();

                // Cutting the last two characters removes the slash and trailing space of the
                // final separator: flag "F" and label "E" build "F / E / ", which is returned as
                // "F / E " with the separator's leading space kept.
                return strName.ToString().Substring(0, strName.Length - 2);
            }
        }

        public GroupCache Group
        {
            get { return group; }
        }

        public string GroupElementNo
        {
            get { return groupElementNo; }
            set
            {
                if (groupElementNo == value)
                    return;

                groupElementNo = value;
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

        /// <summary>
        /// The flag, group and element numbers are joined as text, e.g. "1", "20" and "10" give
        /// "12010".
        /// </summary>
        public override string No => $"{group.Flag.FlagNo}{group.GroupNo}{groupElementNo}";

        public int OwnerAlignment
        {
            get { return ownerAlignment; }
            set
            {
                if (ownerAlignment == value)
                    return;

                ownerAlignment = value;
                HasChanged = true;
            }
        }

        public override DynDataCache Parent => group;

        #endregion


        #region Methods

        public void AddField(FieldCache field)
        {
            fields.Add(field);

            // Re-sorting after each add keeps fields in display order.
            SortChildren();
        }

        public override void AppendChild(DynDataCache child)
        {
            // Replaces the child's Position with the next free one; the cast throws
            // InvalidCastException for anything that is not a FieldCache.
            child.Position = GetNextAvailablePosition();
            AddField((FieldCache)child);
        }

        public override DynDataCache CopyCache(int copyIndex, EnableDisableManager manager)
        {
            // The copy is created as a new element of this element's own group before the values
            // are copied into it.
            var elementCopy = group.CreateGroupElement();
            elementCopy.CopyFrom(this, manager);
            // The label is set after CopyFrom so it wins: "Size" with copyIndex 3 becomes "Size
            // 3", and a null label becomes an empty string.
            elementCopy.Label = Label != null
                                    ? $"{Label} {copyIndex}"
                                    : string.Empty;

            return elementCopy;
        }

        public override void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager)
        {
            // Requires an exact type match, so subclasses are rejected too.
            if (copyFrom.GetType() != typeof(GroupElementCache))
                throw new ArgumentException("GroupElementCache.CopyFrom() CopyFrom has invalid type: '" + copyFrom.GetType().Name + "'", nameof(copyFrom));

            var fromElement = (GroupElementCache)copyFrom;

            // Each assignment goes through a setter, so HasChanged is raised only for values that
            // differ.
            GroupElementNo = fromElement.GroupElementNo;
            Label = fromElement.Label;
            HelpText = fromElement.HelpText;
            Template = fromElement.Template;
            ElementType = fromElement.ElementType;

            var fieldMap = new Dictionary<FieldCache, FieldCache>();

            // Every source field becomes a new field appended to this element and copied into it;
            // fields already here remain.
            foreach (FieldCache field in fromElement.Children.AsList())
            {
                var newField = CreateField();
                newField.CopyFrom(field, manager);

                fieldMap.Add(field, newField);
            }
        }

        public override DynDataCache CreateChild()
        {
            // A new field is marked IsNew, typed PropVal and given the default template, with
            // empty arrays rather than nulls for its object and string lists.
            var field = new FieldCache(this, null, null, 0, 0, false, null, new object[0], new string[0], 0, false, null, false, false, null, 0, 0, DefaultFieldXslTemplate, 0, 0, 0, null, 0)
                            {
                                IsNew = true,
                                Type = Infrastructure.FieldDataType.PropVal
                            };

            field.Position = GetNextAvailablePosition();
            AddField(field);

            return field;
        }

        public FieldCache CreateField()
        {
            return (FieldCache)CreateChild();
        }

        public string GetAvailableFieldNo(FieldCache newField)
        {
            // The field itself is excluded so that its own number cannot block it; every other
            // field number must parse as an integer, or int.Parse throws.
            var fieldNumbers = fields.Where(f => (f != newField)).Select(f => int.Parse(f.FieldNo)).ToList();

            // Counting starts at 10: with fields 10 and 12 taken, the result is "11".
            var number = 10;
            while (true)
            {
                if (fieldNumbers.Contains(number))
                    number++;
                else
                {
                    return number.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public override void PrintContent()
        {
            foreach (var item in fields)
            {
                item.PrintContent();
            }
        }

        public override void RemoveChild(DynDataCache child)
        {
            // Only FieldCache children are removed, by reference and every occurrence; any other
            // type is ignored.
            var fieldChild = child as FieldCache;
            if (fieldChild != null)
            {
                fields.RemoveAll(f => f == fieldChild);
            }
        }

        public void RemoveDeletedFields()
        {
            // Drops every field flagged IsDeleted, and the remaining fields keep their order.
            fields.RemoveAll(f => f.IsDeleted);
        }

        public override void SetNewParent(DynDataCache newParent, EnableDisableManager manager)
        {
            var oldGroup = group;
            var oldGroupElementNo = groupElementNo;
            var newGroup = (GroupCache)newParent;

            // crossFlags is true only when the old and new groups sit under flags with different
            // numbers; it is passed along with each field and decides whether the new flag is
            // notified as well.
            var crossFlags = oldGroup.Flag.FlagNo != newGroup.Flag.FlagNo;
            foreach (var field in fields)
            {
                manager.NotifyFieldWasMoved(field, crossFlags);
            }

            manager.NotifyFlagWasChanged(oldGroup.Flag);
            if (crossFlags)
                manager.NotifyFlagWasChanged(newGroup.Flag);

            // The group is swapped before GetAvailableGroupElementNo and MovedGroupElement, which
            // read it; the old group and number were saved first for the WHERE clause.
            group = newGroup;

            GroupElementNo = group.GetAvailableGroupElementNo(this);
            manager.MovedDynDataCache = new MovedGroupElement(this, oldGroup, group, oldGroupElementNo, manager.GroupElementTableName);
        }

        public override void SortChildren()
        {
            // Equal Positions fall back to an ordinal comparison of field numbers, so "10" comes
            // before "9".
            fields.Sort((f1, f2) => f1.Position != f2.Position
                                        ? f1.Position.CompareTo(f2.Position)
                                        : string.Compare(f1.FieldNo, f2.FieldNo, StringComparison.Ordinal));
        }

        #endregion
    }
}
