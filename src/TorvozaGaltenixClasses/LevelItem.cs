/*
 * Models one node in a parent/child tree of database items. Each node keeps its children in an X#
 * array, a link to its parent, the parent's ID, and string IDs. Parent links are made through
 * AppendChild, which goes through the Parent setter so that ParentID and change notifications stay
 * in step. MoveTo and Remove combine those links with Save. The static BuildParentChildRelations
 * turns a flat list of levels loaded by ID into this tree, hanging levels it cannot place under an
 * optional top-level node. Subclasses supply labels, type text, image indexes and a factory
 * through virtual members whose defaults here are empty.
 */
using System;
using System.Linq;
using XSharp;
using XSharp.RT;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.Classes
{
    public abstract class LevelItem : DBItem
    {
        /// <summary>
        /// The constructor starts this as an empty array. The loops below count positions from 1
        /// but index the array from 0.
        /// </summary>
        protected XSharp.__Array aChildren;
        protected LevelItem oParent;
        /// <summary>
        /// The Parent setter keeps this in step with oParent, but the ParentID setter can change it
        /// alone.
        /// </summary>
        protected int nParentID;
        protected int nNoMembers;
        protected String cStrId;
        /// <summary>
        /// Used by ParentStrId only while no parent object is linked.
        /// </summary>
        protected String cParentStrId;

        public virtual XSharp.__Array Children
        {
            get
            {
                return this.aChildren;
            }

        }

        public virtual LevelItem[] ChildrenArray
        {
            get
            {
                // Copies the children into a typed array; every element must be a LevelItem, or
                // the cast throws.
                if (this.aChildren == null)
                {
                    return null;
                }
                LevelItem[] aResult = null;
                int nIdx;
                int nLen = (int)Functions.ALen(this.aChildren);
                aResult = (LevelItem[])(System.Array.CreateInstance(typeof(LevelItem), nLen));
                for (nIdx = 1; nIdx <= nLen; nIdx++)
                {
                    aResult[nIdx - 1] = (LevelItem)__Usual.ToObject(this.aChildren[nIdx - 1]);
                }
                return aResult;
            }

        }

        public virtual String ChildType { get { return ""; } }

        public virtual int ClassDepth
        {
            get
            {
                // Counts only the unbroken chain of ancestors whose class name matches this
                // node's. Example: a node whose parent and grandparent share its class, with a
                // different class above them, gets 2.
                if ((XSharp.RT.Functions.Empty(this.oParent)) || (XSharp.RT.Functions.ClassName(this.oParent) != XSharp.RT.Functions.ClassName(this)))
                {
                    return 0;
                }
                return this.oParent.ClassDepth + 1;
            }
        }

        public virtual XSharp.__Array ContextMenuAIDs
        {
            get
            {
                return new XSharp.__Array(new __Usual[] { });
            }

        }

        public virtual int Depth
        {
            get
            {
                // Counts every ancestor regardless of class: a root gives 0 and its child gives 1.
                if (Functions.Empty(this.oParent))
                {
                    return 0;
                }
                return this.oParent.Depth + 1;
            }

        }

        // Items whose factory follows from their type ignore an assigned factory; grouping items
        // (TdbGroupByFolder) keep the one they are given.
        public virtual LevelItemFactory Factory { get { return new LevelItemFactory(); } set { } }

        public virtual DBRecord FirstChild
        {
            get
            {
                if ((!Functions.Empty(this.aChildren)) && (Functions.ALen(this.aChildren) > 0))
                {
                    return (DBRecord)__Usual.ToObject(this.aChildren[0]);
                }
                return null;
            }

        }

        public virtual bool HasChildren
        {
            get
            {
                return (!Functions.Empty(this.aChildren));
            }
        }

        public virtual String Label { get { return ""; } }
        public virtual int NoMembers
        {
            get
            {
                return this.nNoMembers;
            }

            set
            {
                this.nNoMembers = value;
            }
        }

        public virtual LevelItem Parent
        {
            get
            {
                return this.oParent;
            }

            set
            {
                int nOldParentID;
                LevelItem oNewParent = value;
                // Assigning the current parent again does nothing. Otherwise Parent is announced,
                // and ParentID is announced only when the new parent's ID (0 for none) differs
                // from the old one. Example: moving between two parents that both have ID 5
                // announces Parent alone.
                if (oNewParent != this.oParent)
                {
                    nOldParentID = this.nParentID;
                    this.oParent = oNewParent;
                    if (oNewParent != null)
                    {
                        this.nParentID = oNewParent.ID;
                    }
                    else
                    {
                        this.nParentID = 0;
                    }
                    this.OnPropertyChanged("Parent", false);
                    if (nOldParentID != this.nParentID)
                    {
                        this.OnPropertyChanged("ParentID", true);
                    }
                }
            }
        }

        public virtual int ParentID
        {
            get
            {
                return this.nParentID;
            }

            set
            {
                int nValue = value;
                // Changes only the number. oParent is left as it is, so the two can disagree until
                // Parent is assigned again.
                if (this.nParentID != nValue)
                {
                    this.nParentID = nValue;
                    this.OnPropertyChanged("ParentID", true);
                }
            }
        }

        public virtual String ParentStrId
        {
            get
            {
                // A linked parent's StrId takes precedence over the stored value.
                if (!Functions.Empty(this.oParent))
                {
                    return this.oParent.StrId;
                }
                return this.cParentStrId;
            }

            set
            {
                String cValue = value;
                this.cParentStrId = cValue;
            }
        }

        public virtual int StateImageIndex { get { return 0; } }

        public virtual String StrId
        {
            get
            {
                return this.cStrId;
            }

            set
            {
                this.cStrId = value;
            }
        }

        public virtual int TreeImageIndex
        {
            get { return 0; }
            set { }
        }

        public virtual int TreeSelectedImageIndex { get { return TreeImageIndex; } set { } }

        public virtual string TypeText { get { return ""; } }

        public virtual bool _IsAnyParent(LevelItem oLI)
        {
            // Walks up from this node's parent. Returns true when oLI is any ancestor, and false
            // for this node itself or once the root is passed.
            if (((Functions.Empty(oLI)) || (Functions.Empty(this.Parent))))
            {
                return false;
            }
            if ((oLI == this.Parent))
            {
                return true;
            }
            return this.Parent._IsAnyParent(oLI);
        }

        public virtual LevelItem AppendChild(LevelItem oItem)
        {
            // Adds the item without checking for duplicates or for an existing parent, which is
            // why MoveTo detaches the item first. Assigning Parent afterwards sets the item's
            // ParentID to this node's ID.
            Functions.AAdd(this.aChildren, oItem);
            oItem.Parent = this;
            return oItem;
        }

        public virtual LevelItem GetItemForType(String cType)
        {
            // Checks this node and then its ancestors, returning the nearest one whose TypeText
            // matches cType, or null when none does.
            if (Library_XSharp.Functions.StrEquals(this.TypeText, cType))
            {
                return this;
            }
            if (!XSharp.RT.Functions.Empty(this.oParent))
            {
                return this.oParent.GetItemForType(cType);
            }
            return null;
        }

        public virtual String GetLabelForType(String cType)
        {
            var oItem = this.GetItemForType(cType);
            if (!XSharp.RT.Functions.Empty(oItem))
            {
                return oItem.Label;
            }
            return "";
        }

        public virtual String GetValidChildName(String cBaseName)
        {
            uint nIdx;
            uint nLen;
            uint nSuffix;
            bool lFound = false;
            bool lTaken;
            String cCandidate = "";
            // Returns cBaseName unchanged when no child uses it. Otherwise it tries "cBaseName 2",
            // "cBaseName 3" and so on. Example: children "Level" and "Level 2" give nLen 2; suffix
            // 2 is taken, so "Level 3" is returned.
            if (Functions.Empty(this.aChildren))
            {
                return cBaseName;
            }
            nLen = Functions.ALen(this.aChildren);
            nIdx = 1;
            while (nIdx <= nLen)
            {
                // Names are compared exactly, so "level" does not clash with "Level".
                if (((LevelItem)__Usual.ToObject(this.aChildren[(int)nIdx - 1])).Name == cBaseName)
                {
                    lFound = true;
                    break;
                }
                nIdx += 1;
            }
            if (!lFound)
            {
                return cBaseName;
            }
            // One child holds cBaseName, so at most nLen - 1 children can hold any of these nLen
            // candidates, and a free suffix turns up within this range.
            for (nSuffix = 2; nSuffix <= nLen + 1; nSuffix++)
            {
                cCandidate = cBaseName + " " + Functions.AsString((__Usual)nSuffix);
                lTaken = false;
                nIdx = 1;
                while (nIdx <= nLen)
                {
                    if (((LevelItem)__Usual.ToObject(this.aChildren[(int)nIdx - 1])).Name == cCandidate)
                    {
                        lTaken = true;
                        break;
                    }
                    nIdx++;
                }
                if (!lTaken)
                {
                    return cCandidate;
                }
            }

            return cBaseName;
        }



        public LevelItem(int nId, String cName, Project oProject)
            : base(nId, oProject)
        {
            // The children array starts empty rather than null, and the index loops below rely on
            // that.
            this.aChildren = new XSharp.__Array(new __Usual[] { });
            // Concat turns the still-null string fields into empty strings.
            this.cStrId = string.Concat(this.cStrId);
            this.cParentStrId = string.Concat(this.cParentStrId);
            this.cName = cName;
        }

        public virtual bool MoveTo(DBRecord o)
        {
            // Only LevelItem instances can be moved; any other record returns false.
            if (Functions.IsInstanceOfUsual(o, "h_LevelItem"))
            {
                LevelItem pItem = (LevelItem)o;
                // Refuses a move that changes nothing, a move of this node under itself, and a
                // move under one of its own descendants, which would form a cycle.
                if ((pItem.Parent == this))
                {
                    return false;
                }
                if ((pItem == this))
                {
                    return false;
                }
                if ((this._IsAnyParent(pItem)))
                {
                    return false;
                }
                // The item is detached from its old parent first, because AppendChild does not do
                // that.
                if ((!Functions.Empty(pItem.Parent)))
                {
                    pItem.Parent.RemoveChild(pItem);
                }
                // The item is marked changed before Save. The in-memory move stays in place
                // whatever Save returns.
                pItem.HasChanged = true;
                this.AppendChild(pItem);
                if ((pItem.Save()))
                {
                    return true;
                }
            }
            return false;
        }

        public virtual String PostGetLabel(String cLabel)
        {
            return cLabel;
        }

        /// <summary>
        /// Follows parent links up to the root; a root returns itself.
        /// </summary>
        public virtual LevelItem RecursiveGetTopLevelItem()
        {
            if (oParent == null)
                return this;
            else
                return oParent.RecursiveGetTopLevelItem();
        }

        public virtual void RecursiveGetChildrenLevelsOfType(__Array aLevels, __Symbol symType)
        {
            int nIdx;
            int nEnd = (int)Functions.ALen(this.aChildren);

            // Depth-first, with each parent visited before its children. This node itself is never
            // added, only descendants whose class matches symType, and non-matching children are
            // still searched.
            for (nIdx = 1; nIdx <= nEnd; nIdx = nIdx + 1)
            {
                LevelItem oChild = (LevelItem)__Usual.ToObject(this.aChildren[nIdx - 1]);

                if (Functions.IsInstanceOfUsual(oChild, symType))
                    Functions.AAdd(aLevels, oChild);

                oChild.RecursiveGetChildrenLevelsOfType(aLevels, symType);
            }
        }

        public virtual LevelItem FindChildByID(int nID)
        {
            // Checks this node before its subtree, so if IDs repeat, the first match in
            // depth-first order wins.
            if (this.ID == nID)
                return this;
            int nEnd = (int)Functions.ALen(this.aChildren);
            for (int i = 1; i <= nEnd; i++)
            {
                LevelItem li = ((LevelItem)__Usual.ToObject(this.aChildren[i - 1])).FindChildByID(nID);
                if (li != null)
                    return li;
            }
            return null;
        }

        public virtual bool Remove()
        {
            // Flags the item deleted and saves it; if Save fails, the flag is reset and nothing
            // else changes. After a save, HandleLevelItemRemoved runs when the node has no parent
            // or the parent detaches it. If the parent no longer lists the node, false is returned
            // even though the deletion was saved.
            this.lDeleted = true;
            if (this.Save())
            {
                if ((Functions.Empty(this.oParent)) || (this.oParent.RemoveChild(this)))
                {
                    this.HandleLevelItemRemoved();
                    return true;
                }
            }
            else
            {
                this.lDeleted = false;
            }
            return false;
        }
        /// <summary>
        /// Hook for subclasses, called only after a successful Remove.
        /// </summary>
        protected virtual void HandleLevelItemRemoved() { }

        public virtual bool RemoveChild(LevelItem oItem)
        {
            // AScan gives a 1-based position, or 0 when the item is absent. ADel shifts later
            // elements down and ASize trims the freed last slot. Only the first occurrence is
            // removed, and the child's own Parent is left unchanged.
            int nPos = (int)Functions.AScan(this.aChildren, oItem);
            if (nPos > 0)
            {
                Functions.ADel(this.aChildren, (uint)nPos);
                Functions.ASize(this.aChildren, (Functions.ALen(this.aChildren) - 1));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Links a flat list of loaded levels into a tree in one pass. Each level's parent is found
        /// by a linear search on ID, so the work grows with the square of the count.
        /// </summary>
        public static void BuildParentChildRelations(__Array aLevels, LevelItem oTopLevel)
        {
            LevelItem oLevel;
            int nIdx;
            int nEnd = (int)Functions.ALen(aLevels);

            for (nIdx = 1; nIdx <= nEnd; nIdx = nIdx + 1)
            {
                oLevel = (LevelItem)__Usual.ToObject(aLevels[nIdx - 1]);

                // When the top level has a StrId, each level's StrId becomes that StrId followed
                // by its own ID; for example "T" and ID 7 give "T7".
                if (!Functions.Empty(oTopLevel) && !Functions.Empty(oTopLevel.StrId))
                    oLevel.StrId = oTopLevel.StrId + Functions.AsString((__Usual)oLevel.ID);

                // ParentID 0 marks a root level. It hangs under oTopLevel, or stays unlinked when
                // there is none; appending it sets its ParentID to the top level's ID.
                if (oLevel.ParentID == 0)
                {
                    if (Functions.Empty(oTopLevel) == false)
                    {
                        oTopLevel.AppendChild(oLevel);
                        if (!Functions.Empty(oTopLevel.StrId))
                            oLevel.ParentStrId = oTopLevel.StrId;
                    }
                }
                else
                {
                    int nParent = 0;
                    for (int nSearch = 1; nSearch <= nEnd; nSearch++)
                    {
                        if (XSharp.RT.Functions.IVarGet(__Usual.ToObject(aLevels[nSearch - 1]), "ID") == oLevel.ParentID)
                        {
                            nParent = nSearch;
                            break;
                        }
                    }
                    // A ParentID that is not found in the list falls back to the top level, whose
                    // ID then replaces ParentID. Without a top level, this case throws.
                    if (nParent == 0)
                    {
                        if (!Functions.Empty(oTopLevel))
                        {
                            oTopLevel.AppendChild(oLevel);
                            if (!Functions.Empty(oTopLevel.StrId))
                                oLevel.ParentStrId = oTopLevel.StrId;
                        }
                        else
                        {
                            throw new ApplicationException(String.Format("Unable to get get parent for report level {0}", oLevel.Name));
                        }
                    }
                    else
                    {
                        LevelItem oParent = (LevelItem)__Usual.ToObject(aLevels[nParent - 1]);
                        // Built the same way as the parent's StrId above, so the two match
                        // whichever of them is processed first.
                        if (!Functions.Empty(oTopLevel) && !Functions.Empty(oTopLevel.StrId))
                            oLevel.ParentStrId = oTopLevel.StrId + Functions.AsString((__Usual)oLevel.ParentID);
                        oParent.AppendChild(oLevel);
                    }
                }
            }
        }
    }
}
