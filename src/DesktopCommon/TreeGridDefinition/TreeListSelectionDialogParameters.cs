using System;
using System.Collections.Generic;
using Domain;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Desktop.Common.TreeGridDefinition
{
    /// <summary>
    /// What a tree/list selection dialog shows: the tree of parents (Parents), the selectable
    /// children in the list (Children) and the children of a parent (Leaves).
    /// </summary>
    public class TreeListSelectionDialogParameters<TParent, TChild>
        where TParent : DbParametricItem
        where TChild : DbParametricItem
    {
        public TreeListSelectionDialogParameters(ISqlExecuter executer, IProject project)
        {
            Executer = executer;
            Project = project;
        }

        public ISqlExecuter Executer { get; }

        public IProject Project { get; }

        public TreeListParentDefinition<TParent> Parents { get; } = new TreeListParentDefinition<TParent>();

        public TreeListChildDefinition<TChild> Children { get; } = new TreeListChildDefinition<TChild>();

        public TreeListLeavesDefinition<TParent, TChild> LeavesDefinition { get; private set; }

        /// <summary>Without the tree: only the list of children is shown.</summary>
        public bool IsListOnly { get; private set; }

        /// <summary>The children of a parent, shown in the list when the parent is selected.</summary>
        public TreeListLeavesDefinition<TParent, TChild> Leaves(Func<TParent, IEnumerable<TChild>> leaves)
        {
            LeavesDefinition = new TreeListLeavesDefinition<TParent, TChild>(leaves);
            return LeavesDefinition;
        }

        public void ShowListOnly()
        {
            IsListOnly = true;
        }
    }
}
