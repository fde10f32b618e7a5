using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace Domain.DynGui
{
    /// <summary>
    /// Base of the DynGui definition tree (window, flag, group, group element, field): label,
    /// XSL template and position of a node, its new/deleted/changed state and the operations the
    /// editor runs on any node.
    /// </summary>
    public abstract class DynDataCache : INotifyPropertyChanged
    {
        private string label;
        private string template;
        private int position;

        protected DynDataCache(string label, string template, int position)
        {
            this.label = label;
            this.template = template;
            this.position = position;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets the direct children of this node; none for a field.</summary>
        public virtual IEnumerable<DynDataCache> Children => Enumerable.Empty<DynDataCache>();

        /// <summary>Gets or sets whether a value of this node differs from the stored row.</summary>
        public bool HasChanged { get; protected set; }

        /// <summary>Gets or sets whether this node is not stored yet.</summary>
        public bool IsNew { get; set; }

        /// <summary>Gets whether this node is marked for deletion.</summary>
        public bool IsDeleted { get; private set; }

        public string Label
        {
            get => label;
            set
            {
                if (label == value)
                {
                    return;
                }

                label = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets the name of the node; the label unless a node has a name of its own.</summary>
        public virtual string Name
        {
            get => Label;
            set => Label = value;
        }

        /// <summary>Gets the key of the node, the numbers of its path joined.</summary>
        public virtual string No => string.Empty;

        public virtual DynDataCache Parent => null;

        public int Position
        {
            get => position;
            set
            {
                if (position == value)
                {
                    return;
                }

                position = value;
                HasChanged = true;
            }
        }

        /// <summary>Gets or sets the XSL template name of the node.</summary>
        public string Template
        {
            get => template;
            set
            {
                if (template == value)
                {
                    return;
                }

                template = value;
                HasChanged = true;
            }
        }

        public abstract void AppendChild(DynDataCache child);

        public abstract DynDataCache CopyCache(int copyIndex, EnableDisableManager manager);

        public abstract void CopyFrom(DynDataCache copyFrom, EnableDisableManager manager);

        public abstract DynDataCache CreateChild();

        /// <summary>Marks this node and everything below it for deletion; it is removed when saved.</summary>
        public void Delete()
        {
            IsDeleted = true;
            foreach (var child in Children)
            {
                child.Delete();
            }
        }

        /// <summary>
        /// Puts a child of this node just before another child (at the end for null) by numbering
        /// the children's positions anew. A group takes the column of the group it is put before.
        /// </summary>
        public void MoveChildBefore(DynDataCache child, DynDataCache before)
        {
            if (child is GroupCache group && before is GroupCache beforeGroup)
                group.ColumnPosition = beforeGroup.ColumnPosition;
            var siblings = Children.Where(c => c != child
                && (!(child is GroupCache moved) || ((GroupCache)c).ColumnPosition == moved.ColumnPosition)).ToList();
            var index = before == null ? -1 : siblings.IndexOf(before);
            siblings.Insert(index < 0 ? siblings.Count : index, child);
            for (var i = 0; i < siblings.Count; i++)
                siblings[i].Position = i + 1;
            SortChildren();
        }

        /// <summary>
        /// Pastes a copy of a node as a new child of this one; null (and nothing added) when this
        /// node does not hold children of the copied node's kind.
        /// </summary>
        public DynDataCache PasteCache(DynDataCache copyFrom, EnableDisableManager manager)
        {
            if (copyFrom == null)
                return null;
            var child = CreateChild();
            if (child == null)
                return null;
            if (child.GetType() != copyFrom.GetType())
            {
                RemoveChild(child);
                return null;
            }
            child.CopyFrom(copyFrom, manager);
            return child;
        }

        public abstract void PrintContent();

        public abstract void RemoveChild(DynDataCache child);

        public void ResetHasChanged()
        {
            HasChanged = false;
        }

        public void ResetIsDeleted()
        {
            IsDeleted = false;
        }

        public void ResetIsNew()
        {
            IsNew = false;
        }

        public abstract void SetNewParent(DynDataCache newParent, EnableDisableManager manager);

        public abstract void SortChildren();

        /// <summary>The position after the last child, 1 for a node without children.</summary>
        protected int GetNextAvailablePosition()
        {
            var children = Children.ToList();
            return children.Count == 0 ? 1 : children.Max(c => c.Position) + 1;
        }

        protected void Notify<T>(Expression<Func<T>> property)
        {
            var name = (property.Body as MemberExpression)?.Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
