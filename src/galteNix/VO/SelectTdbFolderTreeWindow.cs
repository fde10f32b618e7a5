/*
 * Left-hand tree of a folder chooser, which passes a tree selection on to a linked
 * SelectedLevelItemTreeWindow. Add reads the selected node and a double-click reads the clicked
 * node. Both take the node's Value as a LevelItem and pass it to SelectLevelItem, which forwards
 * only items without children to oSelectedWindow.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Gui;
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
/// The SelectTdbFolderTreeWindow class.
/// </summary>
public class SelectTdbFolderTreeWindow : TdbFolderTreeWindow
	{
		/// <summary>
		/// Receiver of chosen items, which TdbChooseFolderTreeDialog assigns after construction. It
		/// must be set before Add or a double-click reaches a leaf, because SelectLevelItem calls
		/// it without a check.
		/// </summary>
		public SelectedLevelItemTreeWindow oSelectedWindow;

		public SelectTdbFolderTreeWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lGetOnlyComponentFolders)
			: base(oOwner, oProject, lGetOnlyComponentFolders)
		{
		}


		/// <summary>
		/// The Add method.
		/// </summary> 
		public virtual void Add()
		{
			// Nothing happens when no node is selected; the selected node's Value holds the
			// LevelItem it shows.
			if (!Empty(oTreeView.GetSelectedItem()))
			{
				LevelItem oLI = (LevelItem)(object)IVarGet(oTreeView.GetSelectedItem(),"Value");

				SelectLevelItem(oLI);
			}
		}

		/// <summary>
		/// The OnKey method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
		public override __Usual OnKey(params __Usual[] args)
		{
			int iCount = args != null ? args.Length : 0;
			__Usual oCon =iCount>=1 ? args[0]:__Usual._NIL ;
			__Usual wKeyCode = iCount>=2 ? args[1]:__Usual._NIL ;
 


			// Returns NIL without running the inherited key handling.
			return __Usual._NIL;
		}

		/// <summary>
		/// The SelectLevelItem method.
		/// </summary> 
		public virtual void SelectLevelItem(LevelItem oLI)
		{

			// Items with children are ignored, so only leaves are handed on, and double-clicking a
			// folder does nothing here.
			if (oLI.HasChildren)
			{
				return;
			}
			oSelectedWindow .AddLevelItem(oLI);
		}

		/// <summary>
		/// The TreeViewMouseButtonDoubleClick method.
		/// </summary> 
        [ClipperCallingConvention(new string[] { "oEvent" })]
		public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] args)
		{
			__Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;

			// Uses the event's own TreeViewItem rather than the current selection; an event
			// without one is ignored.
			if (!Empty(IVarGet(oEvent,"TreeViewItem")))
			{
				LevelItem oLI = (LevelItem)(object)IVarGet(IVarGet(oEvent,"TreeViewItem"),"Value"); 
				SelectLevelItem(oLI);
			}


			return __Usual._NIL;
		}
	}

}
