/*
 * Right-hand tree of chosen levels, where each chosen LevelItem hangs under the ancestors it
 * needs, and those ancestors go again when their last child does. AddLevelItem inserts the missing
 * chain top-down, and RemoveLevelItem deletes an item and climbs while parents become empty.
 * SelectedLevels walks the tree and returns only leaf values. Nodes are looked up by the symbol of
 * each item's StrId, which is also how presence is tested.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Torvoza.Galtenix.Library; 
using Torvoza.Galtenix.Classes;
using Domain;
using VO;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;


using Control = VO.Control;
using DataDialog = VO.DataDialog;
using Dimension = VO.Dimension;
using Error = VO.Error;
using Menu = VO.Menu;
using MultiLineEdit = VO.MultiLineEdit;
using Point = System.Drawing.Point;
using PushButton = VO.PushButton;
using ResourceID = VO.ResourceID;
using RadioButton = VO.RadioButton;
using RadioButtonGroup = VO.RadioButtonGroup;
using SystemMenu = VO.SystemMenu;
using TreeView = VO.TreeView;
using TreeViewItem = VO.TreeViewItem;
using Window = VO.Window;
namespace VO
{
/// <summary>
/// The SelectedLevelItemTreeWindow class.
/// </summary>
public class SelectedLevelItemTreeWindow : LevelItemTreeWindow
	{
		/// <summary>
		/// When true, Remove and double-click do nothing; it defaults to false and nothing here
		/// sets it.
		/// </summary>
		protected bool lReadOnly;

		public SelectedLevelItemTreeWindow()
		{
		}

		public SelectedLevelItemTreeWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, object oPoint = null, object oDimension = null)
			: base(oOwner, oProject, oPoint, oDimension)
		{
		}



        public virtual __Array SelectedLevels
         { 
             get
             {
                
				__Array aLevels = new __Array();
				// The root node is looked up under the name TopItem; a tree without it yields an
				// empty array.
				TreeViewItem oTop = (TreeViewItem)(object)oTreeView.GetItemAttributes(String2Symbol("TopItem"));
				if (!Empty(oTop))
				{
					GetChildren((TreeViewItem)(object)oTop.FirstChild,aLevels);
				}
				return aLevels;

             }
         }







		/// <summary>
		/// The AddLevelItem method.
		/// </summary> 
		public override void AddLevelItem(LevelItem oLevelItem)
		{
			if (!Empty(oTreeView.GetItemAttributes(String2Symbol(oLevelItem.StrId))))
			{
				return;
			}
			LevelItem oLI = oLevelItem;

			// Collects the item, then each ancestor not yet shown, stopping at the first shown one
			// or after an item with no parent; for C under B under A with only A shown, aLevels
			// becomes {C, B}.
			__Array aLevels = new __Array(new __Usual[] { oLI });
			while (!Empty(oLI.Parent))
			{
				oLI = oLI.Parent;
				if (!Empty(oTreeView.GetItemAttributes(String2Symbol(oLI.StrId))))
				{
					break;
				}

				AAdd(aLevels,oLI);
			}

			int i;
			// Adds from the end so ancestors exist before their children; in the example B goes
			// in, then C.
			for (i = (int) ALen(aLevels); i >= 1; i += -1)
			{
				base.AddLevelItem((LevelItem)__Usual.ToObject(aLevels[i-1]));
			}
		}



		/// <summary>
		/// The GetChildren method.
		/// </summary> 
		public virtual void GetChildren(TreeViewItem oTreeViewItem,__Array a)
		{
			if (Empty(oTreeViewItem))
			{
				return;
			}

			// Only childless nodes contribute their Value, so ancestors added for display are not
			// returned; siblings are also reached by recursion, so depth grows with their number.
			if (Empty(oTreeViewItem.FirstChild))
			{
				AAdd(a,oTreeViewItem.Value);
			}
			else
			{
				GetChildren((TreeViewItem)(object)oTreeViewItem.FirstChild,a);

			}
			if (!Empty(oTreeViewItem.NextSibling))
			{
				GetChildren((TreeViewItem)(object)oTreeViewItem.NextSibling,a);
			}

		}

		/// <summary>
		/// The Remove method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { })]
		public virtual void Remove(params __Usual[] args)
		{
			if (!Empty(oTreeView.GetSelectedItem()) && !lReadOnly)
			{
				RemoveLevelItem((LevelItem)__Usual.ToObject(IVarGet(oTreeView.GetSelectedItem(),"Value")));
			}
		}

		/// <summary>
		/// The RemoveLevelItem method.
		/// </summary> 
		public virtual void RemoveLevelItem(LevelItem oLI)
		{
			// Items without a parent are never removed.
			if (oLI.Parent  == null)
			{
				return;
			}

			oTreeView.DeleteItem(String2Symbol(oLI.StrId));
			// A parent left without children is removed too, climbing until one still has
			// children, is named TopItem or has no parent.
			if (!Empty(oLI.Parent) && (oLI.Parent.StrId != "TopItem" && Empty(((TreeViewItem)(object)oTreeView.GetItemAttributes(String2Symbol(oLI.Parent.StrId))).FirstChild)))
			{
				this.RemoveLevelItem(oLI.Parent);
			}
		}

		/// <summary>
		/// The TreeViewMouseButtonDoubleClick method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { "oEvent" })]
		public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] args)
		{
			__Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
 
			if (!Empty(IVarGet(oEvent,"TreeViewItem")) && !lReadOnly)
			{
				this.RemoveLevelItem((LevelItem)__Usual.ToObject(IVarGet(IVarGet(oEvent,"TreeViewItem"),"Value")));
			}

			return __Usual._NIL;
		}
	}

}
