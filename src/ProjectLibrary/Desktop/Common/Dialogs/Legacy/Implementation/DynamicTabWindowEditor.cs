/*
 * Hosts a split-pane editor for a dynamic GUI definition, a tree of window, flags, groups, group
 * elements and fields. Pane 1 holds a tree view, pane 2 a property window picked by the selected
 * node's type, and pane 3 an optional preview of the selected flag. Every tree item is named by
 * its 1-based position in the flat aObjects array, which RefreshTreeView rebuilds from the window
 * cache in depth-first order. Each handler maps the selected or dragged item back through
 * aObjects, changes the cache, saves it through TabEditorSaveCache, and then rebuilds the tree, so
 * any item number older than the last rebuild is stale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using XSharp;
using Domain.DynGui;
using Desktop.Common.DynGui.Manager;
using Torvoza.Galtenix.ProjectLibrary;
using Infrastructure;
using Library_XSharp;
using Languages;
using VO;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Lib = Library_XSharp.Functions;

namespace Desktop.Common.Dialogs.Legacy.Implementation
{
	public class DynamicTabWindowEditor : FixedSplitWindow, Desktop.Common.Dialogs.Legacy.IVulcanDialog
	{
		/// <summary>
		/// Tree item captured by TreeViewItemDrag when a left-button drag starts on a flag, group,
		/// element or field. MouseButtonUp reads it together with oTVItemDrop.
		/// </summary>
		protected VO.TreeViewItem oTVItemDrag;
		/// <summary>
		/// Last item MouseDrag accepted as a drop target. It is null while the pointer is over an
		/// item whose type cannot take the dragged one, and then MouseButtonUp does nothing.
		/// </summary>
		protected VO.TreeViewItem oTVItemDrop;

		protected bool lDragging;
		protected unsafe void* hImageList;
		protected Explorer_TreeView oTreeView;
		protected TabEditorWindowNew oFlagWindow;
		protected TabEditorWindowNew oGroupWindow;
		protected TabEditorWindowNew oGroupElementWindow;
		protected TabEditorWindowNew oWelcomeWindow;

		/// <summary>
		/// Property window shown in pane 2 for the current selection. TreeViewSelectionChanged
		/// sends it "Save" before it is replaced, and MenuCommand focuses it.
		/// </summary>
		protected VO.Window oCurrentWindow;
		/// <summary>
		/// Preview of the selected flag, shown in pane 3. RefreshTab creates a new one on each
		/// call.
		/// </summary>
		protected VO.Window oPreviewWindow;

		protected FieldPropDrawer oFieldPropDrawer;
		/// <summary>
		/// One property window per field type, built once in Init. SetCurrentWindow picks one of
		/// them from FieldCache.Type.
		/// </summary>
		protected TabEditorWindowNew olFieldWindow;
		protected TabEditorWindowNew osdFieldWindow;
		protected TabEditorWindowNew oNFieldWindow;
		protected TabEditorWindowNew oDFieldWindow;
		protected TabEditorWindowNew oCFieldWindow;
		protected TabEditorWindowNew oRFieldWindow;
		protected TabEditorWindowNew oBFieldWindow;
		protected TabEditorWindowNew oPFieldWindow;

		protected WindowCache oWindowCache;
		protected DynamicCacheManager oCacheManager;

		protected Torvoza.Galtenix.Classes.Project oProject;
		/// <summary>
		/// Flat list of the cache objects shown in the tree, in the order RefreshTreeView adds
		/// them. A tree item's NameSym holds its 1-based index in this list as text, so the root
		/// window cache is "1" and the first flag is "2".
		/// </summary>
		protected XSharp.__Array aObjects;
		/// <summary>
		/// Source remembered by Copy, and used by Paste and by MenuInit to enable the paste item.
		/// It stays set after pasting, so the same source can be pasted again.
		/// </summary>
		protected DynDataCache oCopyFromElement;

		private EnableDisableManager oEnableDisableManager;
		private EventHandler<int> eDialogClosingEvent;

		/// <summary>
		/// Initial window size. Init also derives the pane sizes from it.
		/// </summary>
		protected int nX = 900;
		protected int nY = 900;

		/// <summary>
		/// Invoked only from Destroy, with the value 0.
		/// </summary>
		public virtual EventHandler<int> DialogClosingEvent
		{
			get { return eDialogClosingEvent; }
			set { eDialogClosingEvent = value; }
		}

		public virtual DynamicCacheManager CacheManager
		{
			get { return oCacheManager; }
		}

		/// <summary>
		/// Maps the selected tree item through aObjects. A selected field yields its owning group
		/// element, a group element yields itself, and the root, a flag or a group yields null.
		/// </summary>
		public virtual GroupElementCache CurrentElement
		{
			get
			{
				VO.TreeViewItem oItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetSelectedItem());
				if (oItem == null)
				{
					return null;
				}
				object oCache = XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oItem.NameSym)) - 1]);
				if (oCache is FieldCache)
				{
					return ((FieldCache)oCache).GroupElement;
				}
				if (oCache is GroupElementCache)
				{
					return (GroupElementCache)oCache;
				}
				return null;
			}
		}

		/// <summary>
		/// Walks up from the selected node to its flag: a group, element or field returns its
		/// ancestor flag, and the root window cache returns null.
		/// </summary>
		public virtual FlagCache CurrentFlag
		{
			get
			{
				VO.TreeViewItem oItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetSelectedItem());
				if (oItem == null)
				{
					return null;
				}
				object oCache = XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oItem.NameSym)) - 1]);
				if (oCache is FlagCache)
				{
					return (FlagCache)oCache;
				}
				if (oCache is GroupCache)
				{
					return ((GroupCache)oCache).Flag;
				}
				if (oCache is GroupElementCache)
				{
					return ((GroupElementCache)oCache).Group.Flag;
				}
				if (oCache is FieldCache)
				{
					return ((FieldCache)oCache).GroupElement.Group.Flag;
				}
				return null;
			}
		}

		/// <summary>
		/// The window cache comes from the manager, keyed by the provider resolved from the DI
		/// container. Init runs last because it reads oProject, oCacheManager and oWindowCache to
		/// build the menu, the property windows, the tree and the caption.
		/// </summary>
		public DynamicTabWindowEditor(IntPtr oOwner, Torvoza.Galtenix.Classes.Project oProject, DynamicCacheManager oCacheManager)
			: base(oOwner, true, true, 1)
		{
			this.oProject = oProject;
			this.oCacheManager = oCacheManager;
			oWindowCache = oCacheManager.GetCache(Frontend.Infrastructure.DI.Container.Instance.Get<IWindowCacheProvider>());
			oEnableDisableManager = this.oCacheManager.EnableDisableManager;
			Init();
		}

		public virtual void Focus()
		{
			this.SetFocus();
		}

		public virtual unsafe IntPtr GetHandle()
		{
			return (IntPtr)this.Handle();
		}

		public virtual string GetCaption()
		{
			return this.Caption;
		}

		/// <summary>
		/// Closing the window ends the dialog service's wait: subscribers get 0 before the base teardown.
		/// </summary>
		public override XSharp.__Usual Destroy(params XSharp.__Usual[] args)
		{
			if (eDialogClosingEvent != null)
			{
				eDialogClosingEvent.Invoke(this, 0);
			}
			return base.Destroy();
		}

		/// <summary>
		/// Builds the menu, toolbar, property windows and tree, fills the tree and centres the
		/// window. The toolbar item 1086 starts disabled and is switched later by SetCurrentWindow.
		/// </summary>
		private void Init()
		{
			this.Icon = new ICONROFUS();
			this.Layout = new VO.Dimension(2, 2);
			this.Origin = new VO.Point(10, 10);
			this.Size = new VO.Dimension(nX, nY);
			this.Menu = new DynamicEditorMenu(oProject, 888);
			this.ToolBar = RT.IVarGet(XSharp.__Usual.ToObject(this.Menu), "Toolbar");
			RT.Send(this.ToolBar, "DisableItem", 1086);
			this.Accelerator = RT.IVarGet(XSharp.__Usual.ToObject(this.Menu), "Accelerator");

			// With nX = nY = 900, pane 1 (tree) is 360 x 450, pane 2 (properties) is 540 x 450 and
			// pane 3 (preview) is 900 x 450.
			this.SetPaneSize(new VO.Dimension(nX / 5 * 2, nY / 2), 1);
			this.SetPaneSize(new VO.Dimension(nX / 5 * 3, nY / 2), 2);
			this.SetPaneSize(new VO.Dimension(nX, nY / 2), 3);

			Lib.ShowWaitCursor();
			VOGUIClasses.Functions.ApplicationExec(1);

			oFlagWindow = new FlagEditorPropWindow(this, oProject, oCacheManager.UsePlacement, Lib.ToVoArray(oCacheManager.PlacementOptions));
			oGroupWindow = new GroupEditorPropWindow(this, oProject);
			oGroupElementWindow = new GroupElementEditorPropWindow(this, oProject);
			oWelcomeWindow = new TabEditorWindowNew(this, oProject);

			VOGUIClasses.Functions.ApplicationExec(1);

			// data types offered by the numeric field window
			XSharp.__Array aDataTypes = new XSharp.__Array(new XSharp.__Usual[0]);
			// Builds a choice list for the numeric field window. Each entry is a pair of display
			// text and data_type id, and it starts with a blank entry of id 0.
			string cValueType = "";
			string cLangKey = "";
			RT.AAdd(aDataTypes, new XSharp.__Array(new XSharp.__Usual[] { "", 0 }));
			SQLQuery oQuery = new SQLQuery("SELECT * FROM data_type WHERE symbol IS NOT NULL ORDER BY id", new XSharp.__Array(new XSharp.__Usual[0]));
			if (oQuery.Success)
			{
				while (!oQuery.EOF)
				{
					cValueType = Core.Upper(Lib.FromDBToString(oQuery.FieldGetByName("ifc_value_type")));
					// The language key is the upper-cased ifc_value_type with "LANG_" in front,
					// except for the literal LANG_UNKNOWN, which is used as it is. For example,
					// "real" becomes "REAL" and looks up "LANG_REAL", shown as "<translated text>
					// - <symbol>".
					if (cValueType == "LANG_UNKNOWN")
					{
						cLangKey = cValueType;
					}
					else
					{
						cLangKey = "LANG_" + cValueType;
					}
					RT.AAdd(aDataTypes, new XSharp.__Array(new XSharp.__Usual[] {
						Languages.Language.GetLang(cLangKey) + " - " + Lib.FromDBToString(oQuery.FieldGetByName("symbol")),
						Lib.FromDBToInt(oQuery.FieldGetByName("id")) }));
					oQuery.Skip(1);
				}
			}
			// The query is closed whether or not it succeeded. On failure the list holds only the
			// blank entry.
			oQuery.Close();

			VOGUIClasses.Functions.ApplicationExec(1);

			// Each field window gets its own FieldPropDrawer, and only the numeric window receives
			// the data type list built above.
			olFieldWindow = new LogicalFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));
			osdFieldWindow = new DescFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));
			oNFieldWindow = new NumericFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject), aDataTypes);
			oDFieldWindow = new MultiLineFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));
			oCFieldWindow = new TextFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));
			oRFieldWindow = new RadioFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));
			oBFieldWindow = new ButtonFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));
			oPFieldWindow = new DateFieldPropertyWindow(this, oProject, new FieldPropDrawer(XSharp.__Usual._NIL, oProject));

			VOGUIClasses.Functions.ApplicationExec(1);

			oTreeView = new Explorer_TreeView(this, 234, new VO.Point(), new VO.Dimension());
			oTreeView.SetStyle(32);
			oTreeView.SetStyle(8, false);
			// Two drag images: MouseDrag shows the first while a drop is allowed and the second
			// while it is refused.
			oTreeView.EnableDragDrop(true);

			VO.ImageList oImageList = new VO.ImageList(2, new VO.Dimension(16, 16), XSharp.__Usual._NIL, 33);
			oImageList.Add(new VO.Icon(new Resource_IDT_Y()));
			oImageList.Add(new VO.Icon(new Resource_IDT_X()));
			oTreeView.DragImageList = oImageList;

			// The icon order here (flag, group, group element, field) matches the ImageIndex
			// values 1 to 4 that RefreshTreeViewItem assigns.
			oImageList = new VO.ImageList(4, new VO.Dimension(16, 16), XSharp.__Usual._NIL, 33);
			oImageList.Add(new VO.Icon(new Resource_IDT_FLAG()));
			oImageList.Add(new VO.Icon(new Resource_IDT_GROUP()));
			oImageList.Add(new VO.Icon(new Resource_IDT_GROUP_ELEMENT()));
			oImageList.Add(new VO.Icon(new Resource_IDT_FIELD()));
			oTreeView.ImageList = oImageList;

			oTreeView.ContextMenu = new DynamicTabEditorTreeViewContextMenu(oProject, 1);

			this.SetPaneClient(oTreeView, 1);
			oTreeView.Show();
			// The welcome window fills pane 2 until a tree selection calls SetCurrentWindow.
			this.SetPaneClient(oWelcomeWindow, 2);
			oWelcomeWindow.Show();

			RefreshTreeView();

			this.oPointer = new VO.Pointer(6);
			this.Caption = string.Concat("Dynamic GUI editor - ", oWindowCache.Type);
			Lib.CenterWin(this);
		}

		/// <summary>
		/// Asks the selected node to create its own child, so the type of the new node depends on
		/// the selected node's type. The child is numbered after the rebuild by scanning aObjects.
		/// Str pads the number, so AllTrim is needed for the symbol to match a tree item's name.
		/// </summary>
		public void DynamicTabEditorAddCacheObject()
		{
			DynDataCache oChild;
			DynDataCache oPrototype = GetSelectedObject();
			if (oPrototype == null)
			{
				return;
			}

			oChild = oPrototype.CreateChild();
			if (oChild == null)
			{
				return;
			}

			ConfigureNewChild(oChild);
			RefreshTreeView();
			uint nElement = RT.AScan(aObjects, oChild);
			oTreeView.EnsureVisible(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			oTreeView.SelectItem(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
		}

		/// <summary>
		/// Deletes the selected node and puts the selection back on its parent.
		/// </summary>
		public virtual void DynamicTabEditorDeleteCacheObject(params XSharp.__Usual[] args)
		{
			DynDataCache oCache = GetSelectedObject();
			if (oCache == null)
			{
				return;
			}

			oCache.Delete();
			// The parent item is read before the rebuild, while the selection still exists.
			// Parents are numbered before their children in aObjects, so the parent keeps its
			// number after the rebuild.
			VO.TreeViewItem oItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetSelectedItem());
			oItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oItem.Parent);
			RefreshTreeView();
			oTreeView.EnsureVisible(oItem);
			oTreeView.SelectItem(oItem);
			oTreeView.Expand(oItem);
		}

		/// <summary>
		/// Hook called on every node the editor creates, before any of its properties are set. Here
		/// it does nothing.
		/// </summary>
		protected virtual void ConfigureNewChild(DynDataCache oChild)
		{
		}

		public virtual void MoveSelectedItemUp(params XSharp.__Usual[] args)
		{
			_DoMoveSelectedItem(true);
		}

		public virtual void MoveSelectedItemDown(params XSharp.__Usual[] args)
		{
			_DoMoveSelectedItem(false);
		}

		/// <summary>
		/// Reorders the selected node among its siblings. Parent.MoveChildBefore places the node in
		/// front of the given sibling. Moving up targets the previous sibling. Moving down targets
		/// the sibling after the next one, or null when the next sibling is the last. A node with
		/// no sibling in the chosen direction is left where it is.
		/// </summary>
		public virtual void _DoMoveSelectedItem(bool lUp)
		{
			VO.TreeViewItem oSelectedTreeViewItem;
			VO.TreeViewItem oMoveToTreeViewItem;
			DynDataCache oSelectedObject;
			DynDataCache oMoveToObject;
			uint nElement;

			oSelectedTreeViewItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetSelectedItem());
			if (oSelectedTreeViewItem == null)
			{
				return;
			}

			if (lUp)
			{
				oMoveToTreeViewItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oSelectedTreeViewItem.PreviousSibling);
				if (oMoveToTreeViewItem == null)
				{
					return;
				}
			}
			else
			{
				oMoveToTreeViewItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oSelectedTreeViewItem.NextSibling);
				if (oMoveToTreeViewItem == null)
				{
					return;
				}
				// Skips one sibling because "move down" means "place before the item after next".
				// With siblings A, B, C and B selected, the target is null, so B goes to the
				// position after C.
				oMoveToTreeViewItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oMoveToTreeViewItem.NextSibling);
			}

			oSelectedObject = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oSelectedTreeViewItem.NameSym)) - 1]);
			if (oMoveToTreeViewItem != null)
			{
				oMoveToObject = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oMoveToTreeViewItem.NameSym)) - 1]);
			}
			else
			{
				oMoveToObject = null;
			}

			if (oSelectedObject == null)
			{
				return;
			}

			// After the move the tree is rebuilt, and the node is found again by identity because
			// its number in aObjects has changed.
			oSelectedObject.Parent.MoveChildBefore(oSelectedObject, oMoveToObject);
			RefreshTreeView();
			nElement = RT.AScan(aObjects, oSelectedObject);
			oTreeView.SelectItem(RT.String2Symbol(RT.AsString(nElement)));
			oTreeView.EnsureVisible(RT.String2Symbol(RT.AsString(nElement)));
		}

		/// <summary>
		/// Adds a preset group element to the selected group: a boolean field at position 1, a "%"
		/// number field defaulting to 100 at position 2, and a read-only "m2" number field at
		/// position 3. Any other selection shows an error and adds nothing.
		/// </summary>
		public virtual void AddSurfaceTreatmentGE()
		{
			DynDataCache oParent;
			GroupCache oGroupCache;
			GroupElementCache oGroupElementCache;
			FieldCache oFieldCache;
			FieldCache oPercentFieldCache;
			FieldCache oAreaFieldCache;
			uint nElement;

			oParent = GetSelectedObject();
			if (oParent == null)
			{
				return;
			}

			if (!(oParent is GroupCache))
			{
				Lib.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"), "Must be added to a group", this);
				return;
			}
			oGroupCache = (GroupCache)oParent;
			oGroupElementCache = oGroupCache.CreateGroupElement();

			ConfigureNewChild(oGroupElementCache);
			oGroupElementCache.Template = "element";
			oGroupElementCache.Label = "undefined";

			// field
			oFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oFieldCache);
			oFieldCache.Position = 1;
			oFieldCache.Type = FieldDataType.BooleanField;
			// field number
			oPercentFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oPercentFieldCache);
			oPercentFieldCache.Position = 2;
			oPercentFieldCache.Label = "%";
			oPercentFieldCache.Type = FieldDataType.Number;
			oPercentFieldCache.GuiText = "{3,0}";
			oPercentFieldCache.LabelShow = 2;
			oPercentFieldCache.DefaultNumber = 100;
			// field m2
			oAreaFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oAreaFieldCache);
			oAreaFieldCache.Position = 3;
			oAreaFieldCache.Label = "m2";
			oAreaFieldCache.Type = FieldDataType.Number;
			oAreaFieldCache.GuiText = "{6,2}";
			oAreaFieldCache.LabelShow = 2;
			oAreaFieldCache.ReadOnly = true;

			// The cache is saved before the boolean field's FieldNo, GroupElementNo and GroupNo
			// are read for EnabledDisabledBy. The second save stores that link, which makes the
			// "%" field depend on the boolean field.
			TabEditorSaveCache();
			oPercentFieldCache.EnabledDisabledBy = new string[] { oFieldCache.FieldNo, oFieldCache.GroupElement.GroupElementNo, oFieldCache.GroupElement.Group.GroupNo };
			TabEditorSaveCache();

			// The new element is expanded and scrolled into view, but the selection goes to the
			// group, so pane 2 shows the group window.
			RefreshTreeView();
			nElement = RT.AScan(aObjects, oGroupElementCache);
			oTreeView.EnsureVisible(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			oTreeView.Expand(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			nElement = RT.AScan(aObjects, oGroupCache);
			oTreeView.SelectItem(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
		}

		/// <summary>
		/// Same pattern as AddSurfaceTreatmentGE, with a boolean field at position 1 and a comment
		/// field at position 2 that the boolean field enables or disables.
		/// </summary>
		public virtual void AddYesNoCommentGE(params XSharp.__Usual[] args)
		{
			DynDataCache oParent;
			GroupCache oGroupCache;
			GroupElementCache oGroupElementCache;
			FieldCache oFieldCache;
			FieldCache oCommentFieldCache;
			uint nElement;

			oParent = GetSelectedObject();
			if (oParent == null)
			{
				return;
			}
			if (!(oParent is GroupCache))
			{
				Lib.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"), "Must be added to a group", this);
				return;
			}
			oGroupCache = (GroupCache)oParent;
			oGroupElementCache = oGroupCache.CreateGroupElement();

			ConfigureNewChild(oGroupElementCache);
			oGroupElementCache.Template = "element";
			oGroupElementCache.Label = "undefined";

			// field
			oFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oFieldCache);
			oFieldCache.Position = 1;
			oFieldCache.Type = FieldDataType.BooleanField;
			// field comment
			oCommentFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oCommentFieldCache);
			oCommentFieldCache.Position = 2;
			oCommentFieldCache.Type = FieldDataType.CommentField;

			TabEditorSaveCache();
			oCommentFieldCache.EnabledDisabledBy = new string[] { oFieldCache.FieldNo, oFieldCache.GroupElement.GroupElementNo, oFieldCache.GroupElement.Group.GroupNo };
			TabEditorSaveCache();

			RefreshTreeView();
			nElement = RT.AScan(aObjects, oGroupElementCache);
			oTreeView.EnsureVisible(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			oTreeView.Expand(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			nElement = RT.AScan(aObjects, oGroupCache);
			oTreeView.SelectItem(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
		}

		/// <summary>
		/// Same pattern again: a boolean field, a number field and a comment field at positions 1
		/// to 3. Both the number field and the comment field are tied to the boolean field.
		/// </summary>
		public virtual void AddYesNoCountCommentGE(params XSharp.__Usual[] args)
		{
			DynDataCache oParent;
			GroupCache oGroupCache;
			GroupElementCache oGroupElementCache;
			FieldCache oFieldCache;
			FieldCache oCountFieldCache;
			FieldCache oCommentFieldCache;
			uint nElement;

			oParent = GetSelectedObject();
			if (oParent == null)
			{
				return;
			}
			if (!(oParent is GroupCache))
			{
				Lib.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"), "Must be added to a group", this);
				return;
			}
			oGroupCache = (GroupCache)oParent;
			oGroupElementCache = oGroupCache.CreateGroupElement();

			ConfigureNewChild(oGroupElementCache);
			oGroupElementCache.Template = "element";
			oGroupElementCache.Label = "undefined";

			// field
			oFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oFieldCache);
			oFieldCache.Position = 1;
			oFieldCache.Type = FieldDataType.BooleanField;
			// field count
			oCountFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oCountFieldCache);
			oCountFieldCache.Position = 2;
			oCountFieldCache.Type = FieldDataType.Number;
			oCountFieldCache.GuiText = "{3,0}";
			// field comment
			oCommentFieldCache = oGroupElementCache.CreateField();
			ConfigureNewChild(oCommentFieldCache);
			oCommentFieldCache.Position = 3;
			oCommentFieldCache.Type = FieldDataType.CommentField;

			TabEditorSaveCache();
			oCountFieldCache.EnabledDisabledBy = new string[] { oFieldCache.FieldNo, oFieldCache.GroupElement.GroupElementNo, oFieldCache.GroupElement.Group.GroupNo };
			oCommentFieldCache.EnabledDisabledBy = new string[] { oFieldCache.FieldNo, oFieldCache.GroupElement.GroupElementNo, oFieldCache.GroupElement.Group.GroupNo };
			TabEditorSaveCache();

			RefreshTreeView();
			nElement = RT.AScan(aObjects, oGroupElementCache);
			oTreeView.EnsureVisible(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			oTreeView.Expand(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
			nElement = RT.AScan(aObjects, oGroupCache);
			oTreeView.SelectItem(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
		}

		public virtual void Copy(params XSharp.__Usual[] args)
		{
			oCopyFromElement = GetSelectedObject();
		}

		/// <summary>
		/// Asks for a count (an integer input defaulting to "1") and makes that many copies of the
		/// selected node. The loop passes i + 1 to CopyCache, so a count of 3 gives the values 2, 3
		/// and 4.
		/// </summary>
		public virtual void CopyMultiple(params XSharp.__Usual[] args)
		{
			DynDataCache oCache;
			DynDataCache oCopy;
			int nCount;
			int nElement;
			DynamicGUIDialog oDialog;

			oCache = GetSelectedObject();
			if (oCache != null)
			{
				oDialog = new DynamicGUIDialog(this, 1, Languages.Language.GetLang("LANG_COPY"),
					new XSharp.__Array(new XSharp.__Usual[] { Languages.Language.GetLang("LANG_COUNT") }),
					new XSharp.__Array(new XSharp.__Usual[] { "I" }),
					new XSharp.__Array(new XSharp.__Usual[] { "1" }));
				oDialog.Show(3);

				if (oDialog.Result == 1)
				{
					nCount = (int)oDialog.Values[0];
					for (int i = 1; i <= nCount; i++)
					{
						// A null copy ends the loop and the method. Copies made before that point
						// have already been saved.
						oCopy = oCache.CopyCache(i + 1, oEnableDisableManager);
						if (oCopy == null)
						{
							return;
						}

						// Every copy is saved and the tree rebuilt inside the loop. The last copy
						// ends up selected, while oCache still refers to the original node.
						TabEditorSaveCache();
						RefreshTreeView();
						nElement = (int)RT.AScan(aObjects, oCopy);
						oTreeView.EnsureVisible(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
						oTreeView.SelectItem(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
					}
				}
			}
		}

		/// <summary>
		/// Pastes the node remembered by Copy into the selected node. If nothing was copied or
		/// nothing is selected, nothing happens. When PasteCache returns null the paste is refused
		/// and an error box is shown.
		/// </summary>
		public virtual void Paste(params XSharp.__Usual[] args)
		{
			DynDataCache oToElement;
			DynDataCache oCache;

			if (oCopyFromElement != null)
			{
				oToElement = GetSelectedObject();
				if (oToElement != null)
				{
					oCache = oToElement.PasteCache(oCopyFromElement, oEnableDisableManager);
					if (oCache != null)
					{
						TabEditorSaveCache();
						RefreshTreeView();

						uint nElement = RT.AScan(aObjects, oCache);
						oTreeView.EnsureVisible(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
						oTreeView.SelectItem(RT.String2Symbol(Core.AllTrim(RT.Str(nElement))));
					}
					else
					{
						Lib.ErrorMsgBox(Languages.Language.GetLang("LANG_PASTE"), Languages.Language.GetLang("LANG_PASTE_DYNFIELD_INVALID"), this);
					}
				}
			}
		}

		/// <summary>
		/// The key code is the second argument. GetKeyState returns a negative value while the key
		/// is held down, and 17 is the Win32 virtual key for Ctrl.
		/// </summary>
		public virtual XSharp.__Usual OnKey(params XSharp.__Usual[] args)
		{
			XSharp.__Usual wKeyCode = (args != null && args.Length >= 2) ? args[1] : XSharp.__Usual._NIL;

			// Ctrl+C copies, Ctrl+V pastes
			if (VOWin32APILibrary.Functions.GetKeyState(17) < 0)
			{
				if (wKeyCode == 67)
				{
					Copy();
				}
				else if (wKeyCode == 86)
				{
					Paste();
				}
			}
			return XSharp.__Usual._NIL;
		}

		/// <summary>
		/// Returns null when nothing is selected. Otherwise the item's name is converted back to a
		/// number and used as a 1-based index into aObjects.
		/// </summary>
		public virtual DynDataCache GetSelectedObject(params XSharp.__Usual[] args)
		{
			VO.TreeViewItem oItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetSelectedItem());
			if (oItem != null)
			{
				return (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oItem.NameSym)) - 1]);
			}
			return null;
		}

		public virtual void RefreshCurrentItem(params XSharp.__Usual[] args)
		{
			RefreshTreeViewItem((VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetSelectedItem()));
		}

		/// <summary>
		/// Builds a fresh preview of the selected node's flag in pane 3. For cache managers of
		/// class RFPCacheManager or ArticleCacheManager, group labels are aligned to the widest
		/// label. If no flag can be found, the current preview stays.
		/// </summary>
		public virtual void RefreshTab(params XSharp.__Usual[] args)
		{
			FlagCache oFlag = CurrentFlag;

			if (oFlag != null)
			{
				TabWindowDrawerProperties drawerProperties = new TabWindowDrawerProperties();
				if (RT.IsInstanceOfUsual(oCacheManager, "RFPCacheManager") || RT.IsInstanceOfUsual(oCacheManager, "ArticleCacheManager"))
				{
					drawerProperties.AlignGroupsToMaxLabel = true;
				}

				oPreviewWindow = new DynamicFlagWindow(this, oProject, oFlag, drawerProperties);
				this.SetPaneClient(oPreviewWindow, 3);
				oPreviewWindow.Show();
				RT.Send(oPreviewWindow, "DrawControls");
			}
		}

		/// <summary>
		/// Rebuilds aObjects and the whole tree from oWindowCache, numbering nodes depth-first: the
		/// window, each flag, then the groups of each column, their elements and their fields.
		/// Nodes with IsDeleted set are left out of both. For example, a window with one flag, one
		/// group, one element and two fields gives the names 1 to 6.
		/// </summary>
		public virtual unsafe void RefreshTreeView(params XSharp.__Usual[] args)
		{
			if (oWindowCache == null)
			{
				Lib.ErrorMsgBox("No cache", "No cache loaded. Check userrights for loading the cache", this);
				return;
			}

			VO.TreeViewItem oTreeViewItem;

			aObjects = new XSharp.__Array(new XSharp.__Usual[0]);

			VOWin32APILibrary.Functions.LockWindowUpdate(oTreeView.Handle());
			oTreeView.DeleteAll();

			// The root window cache is always entry 1, shown under the control's "ROOT" parent
			// with the value "0".
			RT.AAdd(aObjects, oWindowCache);

			XSharp.__Symbol symWindow = RT.String2Symbol(Core.AllTrim(RT.Str(RT.ALen(aObjects))));
			oTreeViewItem = new VO.TreeViewItem(symWindow, oWindowCache.Label, "0", 0, 0);
			oTreeViewItem.ImageIndex = 99;
			oTreeViewItem.Bold = true;

			oTreeView.AddItem(new XSharp.__Symbol("ROOT"), oTreeViewItem);

			foreach (FlagCache oFlag in oWindowCache.Flags)
			{
				if (!oFlag.IsDeleted)
				{
					RT.AAdd(aObjects, oFlag);

					XSharp.__Symbol symFlag = RT.String2Symbol(Core.AllTrim(RT.Str(RT.ALen(aObjects))));
					oTreeViewItem = new VO.TreeViewItem(symFlag, oFlag.Name, oFlag.FlagNo);
					oTreeViewItem.Bold = true;
					RefreshTreeViewItem(oTreeViewItem);

					oTreeView.AddItem(symWindow, oTreeViewItem);
					foreach (IList<GroupCache> aColumn in oFlag.Columns)
					{
						foreach (GroupCache oGroup in aColumn)
						{
							if (!oGroup.IsDeleted)
							{
								RT.AAdd(aObjects, oGroup);

								XSharp.__Symbol symGroup = RT.String2Symbol(Core.AllTrim(RT.Str(RT.ALen(aObjects))));
								// An item's value concatenates the identifiers on its path, so
								// deeper nodes have longer values. MouseDrag compares these
								// lengths.
								oTreeViewItem = new VO.TreeViewItem(symGroup, oGroup.Label,
									oFlag.FlagNo + oGroup.GroupNo);
								oTreeView.AddItem(symFlag, oTreeViewItem);
								RefreshTreeViewItem(oTreeViewItem);
								foreach (GroupElementCache oElement in oGroup.GroupElements)
								{
									if (!oElement.IsDeleted)
									{
										RT.AAdd(aObjects, oElement);

										XSharp.__Symbol symElement = RT.String2Symbol(Core.AllTrim(RT.Str(RT.ALen(aObjects))));
										oTreeViewItem = new VO.TreeViewItem(symElement, oElement.Label,
											oFlag.FlagNo + oGroup.GroupNo + oElement.GroupElementNo);
										oTreeView.AddItem(symGroup, oTreeViewItem);
										RefreshTreeViewItem(oTreeViewItem);
										foreach (FieldCache oField in oElement.Fields)
										{
											if (!oField.IsDeleted)
											{
												RT.AAdd(aObjects, oField);

												XSharp.__Symbol symField = RT.String2Symbol(Core.AllTrim(RT.Str(RT.ALen(aObjects))));
												oTreeViewItem = new VO.TreeViewItem(symField, oField.Label,
													oFlag.FlagNo + oGroup.GroupNo + oElement.GroupElementNo + oField.FieldNo);
												oTreeView.AddItem(symElement, oTreeViewItem);
												RefreshTreeViewItem(oTreeViewItem);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			VOWin32APILibrary.Functions.LockWindowUpdate((void*)0);
			oTreeView.Expand(symWindow);
		}

		/// <summary>
		/// Copies the current label, path value and icon from the cache object into an existing
		/// tree item, then has the node's parent sort its children. An item that is null or maps to
		/// an object outside the four node types is left unchanged.
		/// </summary>
		public virtual void RefreshTreeViewItem(VO.TreeViewItem oTreeViewItem)
		{
			if (oTreeViewItem == null)
			{
				return;
			}

			DynDataCache oCache;
			FlagCache oFlag;
			GroupCache oGroup;
			GroupElementCache oGroupElement;
			FieldCache oField;
			bool lRefresh = true;

			// The item is resolved through the current aObjects, so the item has to come from the
			// latest rebuild.
			oCache = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oTreeViewItem.NameSym)) - 1]);

			if (oCache is FlagCache)
			{
				oFlag = (FlagCache)oCache;
				if (lRefresh)
				{
					oTreeViewItem.Value = oFlag.FlagNo;
					oTreeViewItem.TextValue = oFlag.Name;
					oTreeViewItem.ImageIndex = 1;
					oTreeViewItem.SelectedImageIndex = 1;
				}
				oFlag.Window.SortChildren();
			}
			else if (oCache is GroupCache)
			{
				oGroup = (GroupCache)oCache;
				if (lRefresh)
				{
					oTreeViewItem.Value = oGroup.Flag.FlagNo + oGroup.GroupNo;
					oTreeViewItem.TextValue = oGroup.Label;
					oTreeViewItem.ImageIndex = 2;
					oTreeViewItem.SelectedImageIndex = 2;
				}
				oGroup.Flag.SortChildren();
			}
			else if (oCache is GroupElementCache)
			{
				oGroupElement = (GroupElementCache)oCache;
				if (lRefresh)
				{
					oTreeViewItem.Value = oGroupElement.Group.Flag.FlagNo + oGroupElement.Group.GroupNo + oGroupElement.GroupElementNo;
					oTreeViewItem.TextValue = oGroupElement.Label;
					oTreeViewItem.ImageIndex = 3;
					oTreeViewItem.SelectedImageIndex = 3;
				}
				oGroupElement.Group.SortChildren();
			}
			else if (oCache is FieldCache)
			{
				oField = (FieldCache)oCache;
				if (lRefresh)
				{
					oTreeViewItem.Value = oField.GroupElement.Group.Flag.FlagNo + oField.GroupElement.Group.GroupNo + oField.GroupElement.GroupElementNo + oField.FieldNo;
					// Fields show LabelWithPostfix rather than Label.
					oTreeViewItem.TextValue = oField.LabelWithPostfix;
					oTreeViewItem.ImageIndex = 4;
					oTreeViewItem.SelectedImageIndex = 4;
				}
				oField.GroupElement.SortChildren();
			}
			else
			{
				return;
			}

			oTreeView.SetItemAttributes(oTreeViewItem);
		}

		/// <summary>
		/// Records the dragged item only for a left-button drag on a flag, group, element or field.
		/// Dragging the root sets oTVItemDrag to null. A drag with another button leaves the
		/// previous value as it was.
		/// </summary>
		public override XSharp.__Usual TreeViewItemDrag(params XSharp.__Usual[] args)
		{
			XSharp.__Usual uEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

			base.TreeViewItemDrag(uEvent);

			if (RT.Empty(uEvent))
			{
				return XSharp.__Usual._NIL;
			}

			VO.TreeViewDragEvent oE = (VO.TreeViewDragEvent)XSharp.__Usual.ToObject(uEvent);
			if (oE.IsLeftButton && oE.TreeViewItem != null)
			{
				DynDataCache oCache = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oE.TreeViewItem.NameSym)) - 1]);

				if (oCache is FlagCache || oCache is GroupCache || oCache is GroupElementCache || oCache is FieldCache)
				{
					oTVItemDrag = oE.TreeViewItem;
				}
				else
				{
					oTVItemDrag = null;
				}
			}

			return XSharp.__Usual._NIL;
		}

		/// <summary>
		/// Finishes a drag-and-drop move. There are three cases: the source and target share a
		/// parent, so the source is placed before the target; the target is the source's parent, so
		/// the source is moved with no item to stand before; or the source goes to a different
		/// parent.
		/// </summary>
		public override XSharp.__Usual MouseButtonUp(params XSharp.__Usual[] args)
		{
			XSharp.__Usual oEvt = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
			VO.TreeViewItem oTVItemDropNew;
			DynDataCache oDynamicCacheMovedChild;
			DynDataCache oDynamicCacheNewParent;
			uint nElement;

			XSharp.__Usual uResult = base.MouseButtonUp(oEvt);

			VO.Point oPoint = (VO.Point)XSharp.__Usual.ToObject(RT.IVarGet(XSharp.__Usual.ToObject(oEvt), "Position"));
			oPoint.X = (int)((XSharp.__Usual)oPoint.X - RT.IVarGet(XSharp.__Usual.ToObject(oTreeView.Origin), "X"));
			oPoint.Y = (int)((XSharp.__Usual)oPoint.Y - RT.IVarGet(XSharp.__Usual.ToObject(oTreeView.Origin), "Y"));

			Lib.ShowWaitCursor();

			oTVItemDropNew = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetDropHighlight());

			// Nothing is moved unless the pointer is over an item, MouseDrag accepted a drop
			// target and a valid drag source was recorded.
			if (oTVItemDropNew != null && oTVItemDrop != null && oTVItemDrag != null)
			{
				// Removes the drop highlight from the item under the pointer.
				oTreeView.SelectItem(oTVItemDropNew, new XSharp.__Symbol("DROPHIGHLIGHT"), false);

				oDynamicCacheMovedChild = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oTVItemDrag.NameSym)) - 1]);
				oDynamicCacheNewParent = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oTVItemDrop.NameSym)) - 1]);

				if ((object)oDynamicCacheMovedChild.Parent == (object)oDynamicCacheNewParent.Parent)
				{
					oDynamicCacheMovedChild.Parent.MoveChildBefore(oDynamicCacheMovedChild, oDynamicCacheNewParent);
				}
				else if ((object)oDynamicCacheMovedChild.Parent == (object)oDynamicCacheNewParent)
				{
					oDynamicCacheMovedChild.Parent.MoveChildBefore(oDynamicCacheMovedChild, null);
				}
				else
				{
					// move the item to another parent
					DynDataCache oTargetParent;
					// A drop onto a node of the same type puts the source under that node's
					// parent, in front of it. A drop onto a node one level up, which MouseDrag
					// allows only for the direct parent type, appends it as that node's child with
					// no item to stand before. For example, a field dropped on another element's
					// field joins that element before the field, and a field dropped on an element
					// joins that element.
					if (oDynamicCacheMovedChild.GetType().Name == oDynamicCacheNewParent.GetType().Name)
					{
						oTargetParent = oDynamicCacheNewParent.Parent;
					}
					else
					{
						oTargetParent = oDynamicCacheNewParent;
						oDynamicCacheNewParent = null;
					}

					// The cache is saved before the reparenting, and SetNewParent updates the data
					// of the enable/disable manager. The SQL update that the manager prepares in
					// MovedDynDataCache is then run directly.
					TabEditorSaveCache();
					oDynamicCacheMovedChild.Parent.RemoveChild(oDynamicCacheMovedChild);
					oTargetParent.AppendChild(oDynamicCacheMovedChild);
					oDynamicCacheMovedChild.SetNewParent(oTargetParent, oEnableDisableManager);
					oTargetParent.MoveChildBefore(oDynamicCacheMovedChild, oDynamicCacheNewParent);

					MovedDynDataCache oMoved = oEnableDisableManager.MovedDynDataCache;
					SQLQuery oSQLQuery = new SQLQuery(oMoved.UpdateSqlQuery, Lib.ToVoArray(oMoved.UpdateSqlQueryParams), XSharp.__Usual._NIL, false);
					if (!oSQLQuery.Success)
					{
						oSQLQuery.Close();
						Lib.ShowNormalCursor();
						// When the update fails, the cursor is restored and false is returned,
						// without a second save, a cache rebuild or a tree refresh.
						return false;
					}
					oSQLQuery.Close();

					TabEditorSaveCache();
					// The window cache is built again after the save, and the rebuilt tree below
					// reads from this new cache.
					oWindowCache = oCacheManager.Build(Torvoza.Galtenix.Library.QueryLegacy.GetExecuterUI());
				}

				// update treeview..
				RefreshTreeView();
				// The moved node is found again by identity. After a cross-parent move this looks
				// it up in aObjects, which was rebuilt from the new cache.
				nElement = RT.AScan(aObjects, oDynamicCacheMovedChild);
				oTreeView.SelectItem(RT.String2Symbol(RT.AsString(nElement)));
				oTreeView.EnsureVisible(RT.String2Symbol(RT.AsString(nElement)));
			}

			Lib.ShowNormalCursor();
			return uResult;
		}

		/// <summary>
		/// Runs while a drag is in progress. It converts the mouse position to tree coordinates by
		/// subtracting the tree's origin and finds the item under the pointer. It then highlights
		/// the item, expands it when it can hold children of the dragged node, and decides whether
		/// the drop is allowed.
		/// </summary>
		public override XSharp.__Usual MouseDrag(params XSharp.__Usual[] args)
		{
			XSharp.__Usual oEvt = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
			VO.Point oPoint;
			VO.TreeViewItem oDestItem;
			string cClassSource;
			string cClassDest;
			bool lCanDrop = false;

			oPoint = (VO.Point)XSharp.__Usual.ToObject(RT.IVarGet(XSharp.__Usual.ToObject(oEvt), "Position"));
			oPoint.X = (int)((XSharp.__Usual)oPoint.X - RT.IVarGet(XSharp.__Usual.ToObject(oTreeView.Origin), "X"));
			oPoint.Y = (int)((XSharp.__Usual)oPoint.Y - RT.IVarGet(XSharp.__Usual.ToObject(oTreeView.Origin), "Y"));

			oDestItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(oTreeView.GetItemAtPosition(oPoint));

			if (oDestItem != null && !RT.IsNil(this.DragImageList))
			{
				RT.Send(this.DragImageList, "DragLeave");

				oTreeView.SelectItem(oDestItem, new XSharp.__Symbol("DROPHIGHLIGHT"));

				if (oTVItemDrag != null)
				{
					if (!RT.Empty(oTVItemDrag.Value))
					{
						string cDragValue = (string)oTVItemDrag.Value;
						int nDragLen = cDragValue != null ? cDragValue.Length : 0;
						if (nDragLen > 0)
						{
							bool lExpand = true;
							if (!RT.Empty(oDestItem.Value))
							{
								string cDestValue = (string)oDestItem.Value;
								int nDestLen = cDestValue != null ? cDestValue.Length : 0;
								// The destination is expanded when its path value is at least two
								// characters shorter than the dragged item's. For example, a
								// dragged value of length 6 expands a destination of length 4 (4
								// >= 4) but not one of length 6. A destination with an empty value
								// always expands.
								lExpand = (uint)(nDragLen - 2) >= (uint)nDestLen;
							}
							if (lExpand)
							{
								// highlight only if the destination item
								// accepts sub items
								oDestItem.Expand();
								oTreeView.EnsureVisible(oDestItem.NameSym);
							}
						}
					}

					cClassSource = XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oTVItemDrag.NameSym)) - 1]).GetType().Name;
					cClassDest = XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oDestItem.NameSym)) - 1]).GetType().Name;

					// A drop is allowed onto a node of the same class, which gives a reorder or a
					// move next to it, or onto the class one level up: group onto flag, element
					// onto group, field onto element.
					if (cClassSource == cClassDest ||
						(cClassSource == "GroupCache" && cClassDest == "FlagCache") ||
						(cClassSource == "GroupElementCache" && cClassDest == "GroupCache") ||
						(cClassSource == "FieldCache" && cClassDest == "GroupElementCache"))
					{
						lCanDrop = true;
					}
				}

				// The drag image is restarted with the allowed or refused picture, and oTVItemDrop
				// is set to match, so MouseButtonUp acts only on the last allowed target.
				RT.Send(this.DragImageList, "EndDrag");

				if (lCanDrop)
				{
					RT.Send(this.DragImageList, "BeginDrag", 1);
					oTVItemDrop = oDestItem;
				}
				else
				{
					RT.Send(this.DragImageList, "BeginDrag", 2);
					oTVItemDrop = null;
				}
				RT.Send(this.DragImageList, "DragEnter", RT.IVarGet(XSharp.__Usual.ToObject(oEvt), "Position"), this);
			}

			return base.MouseDrag(oEvt);
		}

		/// <summary>
		/// Disables all ten managed menu items, always enables 1087 and 1270 again, and then
		/// enables more items by the selected node's type. With no selection, only those two stay
		/// enabled.
		/// </summary>
		public override XSharp.__Usual MenuInit(params XSharp.__Usual[] args)
		{
			XSharp.__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

			base.MenuInit(oEvent);

			object oMenuObject = XSharp.__Usual.ToObject(RT.IVarGet(XSharp.__Usual.ToObject(oEvent), "Menu"));
			if (!(oMenuObject is VO.Menu))
			{
				return XSharp.__Usual._NIL;
			}

			VO.Menu oMenu = (VO.Menu)oMenuObject;

			oMenu.DisableItem(1085);
			oMenu.DisableItem(1086);
			oMenu.DisableItem(1087);
			oMenu.DisableItem(1270);
			oMenu.DisableItem(1324);
			oMenu.DisableItem(1325);
			oMenu.DisableItem(1326);
			oMenu.DisableItem(1192);
			oMenu.DisableItem(1191);
			oMenu.DisableItem(1179);

			oMenu.EnableItem(1087);
			oMenu.EnableItem(1270);

			DynDataCache oElement = GetSelectedObject();

			if (oElement == null)
			{
				return XSharp.__Usual._NIL;
			}

			// Item 1085 and, when a copy source exists, 1326 are enabled for the root, flags,
			// groups and elements, but not for fields.
			if (oElement is FlagCache || oElement is GroupCache || oElement is GroupElementCache || oElement is WindowCache)
			{
				oMenu.EnableItem(1085);
				if (oCopyFromElement != null)
				{
					oMenu.EnableItem(1326);
				}
			}

			// Item 1086 is also the toolbar item that SetCurrentWindow switches, and here it is
			// enabled for every node except the root.
			if (oElement is FlagCache || oElement is GroupCache || oElement is GroupElementCache || oElement is FieldCache)
			{
				oMenu.EnableItem(1086);
				oMenu.EnableItem(1324);
				oMenu.EnableItem(1325);
			}

			// These three items are enabled only for a group, which is the node type the preset
			// adders (AddSurfaceTreatmentGE and the others) accept.
			if (oElement is GroupCache)
			{
				oMenu.EnableItem(1192);
				oMenu.EnableItem(1191);
				oMenu.EnableItem(1179);
			}

			return XSharp.__Usual._NIL;
		}

		public override XSharp.__Usual MenuCommand(params XSharp.__Usual[] args)
		{
			XSharp.__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;

			base.MenuCommand(oEvent);
			// Item 1092 moves focus to the tree, and item 1091 moves it to the current property
			// window if there is one.
			if (RT.IVarGet(XSharp.__Usual.ToObject(oEvent), "ItemId") == 1092)
			{
				oTreeView.SetFocus();
			}
			else if (RT.IVarGet(XSharp.__Usual.ToObject(oEvent), "ItemId") == 1091)
			{
				if (oCurrentWindow != null)
				{
					oCurrentWindow.SetFocus();
				}
			}
			return XSharp.__Usual._NIL;
		}

		/// <summary>
		/// Asks about saving when the cache has changes. Cancelling returns false before the cache
		/// is invalidated. Saving, or declining to save, goes on to invalidate the cache and
		/// returns the result of the base class.
		/// </summary>
		public override XSharp.__Usual QueryClose(params XSharp.__Usual[] args)
		{
			XSharp.__Usual oE = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
			int nResult;

			bool liResult = (bool)base.QueryClose(oE);

			Save(); // invoke all child windows to save their data back into the cache
			if (oCacheManager.HasAnyChildrenChanged(oWindowCache))
			{
				nResult = Lib.YesNoCancelBox(Languages.Language.GetLang("LANG_DATA_CHANGED_CAPTION"), Languages.Language.GetLang("LANG_DATA_CHANGED_DESC"), this);

				if (nResult == 1)
				{
					// A result of 1 saves everything first. A result of 3 cancels and keeps the
					// window open. Any other answer closes the window without saving.
					TabEditorSaveCache();
				}
				else if (nResult == 3)
				{
					return false;
				}
			}

			oCacheManager.InvalidateCache(Frontend.Infrastructure.DI.Container.Instance.Get<IWindowCacheManager>());

			return liResult;
		}

		/// <summary>
		/// Only the pane 2 window is asked to save, so changes typed into the current property form
		/// reach the cache.
		/// </summary>
		public virtual void Save(params XSharp.__Usual[] args)
		{
			RT.Send(this.GetPaneClient(2), "Save");
		}

		/// <summary>
		/// Linear search that returns true on the first element equal to cValue.
		/// </summary>
		private static bool ArrayContains(XSharp.__Array aValues, string cValue)
		{
			foreach (XSharp.__Usual uValue in aValues)
			{
				if (uValue == cValue)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For each dependent field whose enum list changed, finds the old values that are missing
		/// from the new list and asks, in one dialog per field, for a replacement for each. For
		/// example, with an old list A, B, C and a new list A, C, only "B" is asked about, with the
		/// choices A, C and an empty entry.
		/// </summary>
		private void CheckFieldsWithDataEnumChanges()
		{
			string cOldValue = "";
			XSharp.__Array aFields;
			XSharp.__Array aDates;
			XSharp.__Array aCacheValues;
			XSharp.__Array aReplacementValues;
			FieldCache oF;
			string cText = "";
			string cLabel = "";
			DynamicGUIDrawer oDrawer;
			DrawerProperties oDrawerProperties = null;
			GUIElementComboBox oGUIElementComboBox;
			DynamicGUIDialog oDialog;

			aFields = Lib.ToVoArray(oCacheManager.GetAllFieldsWithDataEnumChanges(oWindowCache));

			if (RT.Empty(aFields))
			{
				return;
			}

			for (int i = 1; i <= RT.ALen(aFields); i++)
			{
				oF = (FieldCache)XSharp.__Usual.ToObject(aFields[i - 1]);
				// Fields that IsDependent rejects are skipped without a prompt, and their enum
				// change is kept.
				if (oCacheManager.IsDependent(oF, Torvoza.Galtenix.Library.QueryLegacy.GetExecuterUI()))
				{
					oDrawer = new DynamicGUIDrawer(oDrawerProperties);
					aDates = new XSharp.__Array(new XSharp.__Usual[0]);
					aReplacementValues = null;

					foreach (object oOldValue in oF.OldDataEnum)
					{
						cOldValue = (string)oOldValue;
						// Blank old values are never offered for replacement.
						if (!string.IsNullOrEmpty(cOldValue.Trim()))
						{
							aCacheValues = Lib.ToVoArray(oF.DataEnum);
							// check if old value is in cache
							if (!ArrayContains(aCacheValues, cOldValue))
							{
								// The replacement choices are built once per field from a clone of
								// the new list, with an empty choice added if the list has none.
								if (aReplacementValues == null)
								{
									aReplacementValues = Lib.ToVoArray(Infrastructure.Utils.CloneObjectArray(oF.DataEnum));
									if (!ArrayContains(aReplacementValues, ""))
									{
										aReplacementValues.Add("");
									}
									oDrawerProperties = new DrawerProperties();
								}
								oGUIElementComboBox = new GUIElementComboBox(aReplacementValues, 4);
								oGUIElementComboBox.OwnerAlignment = 1152;
								oDrawer.Add(string.Format(Languages.Language.GetLang("LANG_CHOOSE_REPLACEMENT_VALUE"), cOldValue), oGUIElementComboBox);
								aDates.Add(cOldValue);
							}
						}
					}

					// A field whose old values all still exist needs no dialog.
					if (RT.Empty(aDates))
					{
						continue;
					}

					cLabel = RT.StrTran(oF.GroupElement.Group.Flag.Label + " - " + oF.FieldGroupName, ":", "");
					oDialog = new DynamicGUIDialog(this, 1, Languages.Language.GetLang("LANG_FIELD") + ":  " + cLabel, oDrawer,
						XSharp.__Usual._NIL, XSharp.__Usual._NIL, XSharp.__Usual._NIL, XSharp.__Usual._NIL, XSharp.__Usual._NIL, true);
					oDialog.ElementAlignment = new XSharp.__Array(new XSharp.__Usual[] { 1 });
					oDialog.Show(3);
					if (oDialog.Result == 1)
					{
						// Dialog values come back in the order the combo boxes were added, so
						// aDates[n] pairs with Values[n].
						for (int n = 1; n <= RT.ALen(aDates); n++)
						{
							cOldValue = (string)aDates[n - 1];
							cText = (string)oDialog.Values[n - 1];
							// update all dependent objects
							oCacheManager.AddDependentObject(oF, cOldValue, cText);
						}
					}
					else
					{
						// dialog has been canceled -->> switch back to old data
						oF.DataEnum = oF.OldDataEnum;
						oF.OldDataEnum = null;
					}
				}
			}
		}

		/// <summary>
		/// Saving order: the pane 2 form writes into the cache, then enum changes are resolved,
		/// which may revert a field's DataEnum, before the manager writes the cache. Pane 2 is
		/// reloaded last so it shows the saved state.
		/// </summary>
		public virtual void TabEditorSaveCache(params XSharp.__Usual[] args)
		{
			Lib.ShowWaitCursor();
			Save();

			CheckFieldsWithDataEnumChanges();

			oCacheManager.Save(oWindowCache, Torvoza.Galtenix.Library.QueryLegacy.GetExecuterUI());

			RT.Send(this.GetPaneClient(2), "Reload");
			Lib.ShowNormalCursor();
		}

		/// <summary>
		/// Saves the outgoing property window, refreshes the old item's label and icon, then shows
		/// the window for the new selection. When there is no new item, oCache stays null and
		/// SetCurrentWindow takes its unknown-class branch.
		/// </summary>
		public override XSharp.__Usual TreeViewSelectionChanged(params XSharp.__Usual[] args)
		{
			XSharp.__Usual oTreeViewSelectionEvent = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
			VO.TreeViewItem oItem;
			VO.TreeViewItem oItemOld;
			DynDataCache oCache = null;

			base.TreeViewSelectionChanged(oTreeViewSelectionEvent);

			oItem = (VO.TreeViewItem)XSharp.__Usual.ToObject(RT.IVarGet(XSharp.__Usual.ToObject(oTreeViewSelectionEvent), "NewTreeViewItem"));
			oItemOld = (VO.TreeViewItem)XSharp.__Usual.ToObject(RT.IVarGet(XSharp.__Usual.ToObject(oTreeViewSelectionEvent), "OldTreeViewItem"));

			// save data in windows back to cache
			if (oItem != null)
			{
				oCache = (DynDataCache)XSharp.__Usual.ToObject(aObjects[(int)RT.Val(RT.Symbol2String(oItem.NameSym)) - 1]);
			}

			if (oCurrentWindow != null)
			{
				RT.Send(oCurrentWindow, "Save");
			}

			// The old item is refreshed after the save, so an edited label appears in the tree.
			RefreshTreeViewItem(oItemOld);

			SetCurrentWindow(oCache);

			oTreeView.SetFocus();

			return XSharp.__Usual._NIL;
		}

		/// <summary>
		/// Picks the pane 2 window by node type and field type and fills it with the node wrapped
		/// in CacheAsDBRecord. Field types without a dedicated window use the logical field window.
		/// </summary>
		public virtual void SetCurrentWindow(DynDataCache oObj)
		{
			FieldDataType nFieldType;
			bool lEnableButtonSave = true;

			if (oObj is FlagCache)
			{
				oCurrentWindow = oFlagWindow;
			}
			else if (oObj is GroupCache)
			{
				oCurrentWindow = oGroupWindow;
			}
			else if (oObj is GroupElementCache)
			{
				oCurrentWindow = oGroupElementWindow;
			}
			else if (oObj is FieldCache)
			{
				nFieldType = ((FieldCache)oObj).Type;
				if (nFieldType == FieldDataType.BooleanField)
				{
					oCurrentWindow = olFieldWindow;
				}
				else if (nFieldType == FieldDataType.FormatText)
				{
					oCurrentWindow = osdFieldWindow;
				}
				else if (nFieldType == FieldDataType.Number)
				{
					oCurrentWindow = oNFieldWindow;
				}
				else if (nFieldType == FieldDataType.Memo)
				{
					// The multi-line (D) window; date fields (P) take the date picker window below.
					oCurrentWindow = oDFieldWindow;
				}
				else if (nFieldType == FieldDataType.CommentField)
				{
					oCurrentWindow = oCFieldWindow;
				}
				else if (nFieldType == FieldDataType.RadioButton)
				{
					oCurrentWindow = oRFieldWindow;
				}
				else if (nFieldType == FieldDataType.PushButton)
				{
					oCurrentWindow = oBFieldWindow;
				}
				else if (nFieldType == FieldDataType.DatePicker)
				{
					oCurrentWindow = oPFieldWindow;
				}
				else
				{
					oCurrentWindow = olFieldWindow;
				}
			}
			else if (oObj is WindowCache)
			{
				// The root window cache gets the welcome window, and the toolbar item 1086 is
				// disabled for it.
				oCurrentWindow = oWelcomeWindow;
				lEnableButtonSave = false;
			}
			else
			{
				// An unknown or null object leaves oCurrentWindow unchanged, so the previous
				// window is shown again and is filled with this object.
				RT.QOut("DynamicTabWindowEditor:TreeViewSelectionChanged() Unknown class: " + RT.AsString(oObj));
				lEnableButtonSave = false;
			}

			if (lEnableButtonSave)
			{
				RT.Send(this.ToolBar, "EnableItem", 1086);
			}
			else
			{
				RT.Send(this.ToolBar, "DisableItem", 1086);
			}
			this.SetPaneClient(oCurrentWindow, 2);
			RT.Send(oCurrentWindow, "Fill", new CacheAsDBRecord(oObj));
			oCurrentWindow.Show();
		}
	}
}
