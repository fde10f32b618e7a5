/*
 * Shows a project's system classifications as a tree that loads children when nodes are expanded,
 * with a building filter window in a second pane, and rebuilds the tree when the filter changes.
 * The constructor, RebuildSystemTree and SetFilter follow the same sequence: assign
 * aBuildFactories a classification factory, replace oTopLevelItem, then call BuildTreeView.
 * cFilter is written by SetFilter and read both by the rebuild methods and by
 * GetFactoryForExpandingItem, so nodes expanded later use the same filter. Classification nodes
 * with systems below them are made bold along with their ancestors, and drags are passed to the
 * view window's StartDrag.
 */
using System;
using Torvoza.Galtenix.Classes;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;

namespace galteNix
{
	public class TdbSystemTreeWindow : TdbTreeWindow
	{
		/// <summary>
		/// Trimmed filter text with * and ? already turned into % and _; empty means no filter.
		/// </summary>
		protected string cFilter;
		protected TdbBuildingFilterWindow oFilterWindow;

		/// <summary>
		/// TdbSystemTreeWindow(oOwner, oProject): the project's system classifications and systems
		/// (loaded as they are opened) under the project, with the building filter above the tree.
		/// </summary>
		public TdbSystemTreeWindow(object oOwner, Project oProject) : base(oOwner, oProject)
		{
			// cFilter is still empty here, so the first build uses an unfiltered classification
			// factory.
			this.aBuildFactories = new __Array(new __Usual[] { new __Usual(new TdbSystemClassificationLevelItemFactory()) });
			this.oTopLevelItem = new TdbSystemTopItem(0, oProject.Name, oProject);
			this.BuildTreeView();
			oFilterWindow = new TdbBuildingFilterWindow(this);
			// Pane 2 matches the 1 by 2 layout from SetCustomLayout, where the tree occupies pane
			// 1.
			this.SetPaneClient(oFilterWindow, 2);
		}

		/// <summary>
		/// Called when a node is expanded. ExtraParams always starts with the parent's ID and gains
		/// cFilter plus SystemFilter when a filter is set, e.g. {ID, "ab%"}.
		/// </summary>
		public override LevelItemFactory GetFactoryForExpandingItem(LevelItem oParentLevelItem)
		{
			TdbSystemLevelItemFactory oLevelItemFactory;
			oLevelItemFactory = new TdbSystemLevelItemFactory();

			if (!Empty(cFilter))
			{
				oLevelItemFactory.SystemFilter = true;
				oLevelItemFactory.ExtraParams = new __Array(new __Usual[] { oParentLevelItem.ID, cFilter });
			}
			else
			{
				oLevelItemFactory.ExtraParams = new __Array(new __Usual[] { oParentLevelItem.ID });
			}

			return oLevelItemFactory;
		}

		protected override void SetCustomLayout()
		{
			oCustomLayout = new Dimension(1, 2);
			nTreeWiewPaneIndex = 1;
			lEnableHorizontalDrag = false;
		}

		public override void PostAdd(TreeViewItem oTVI)
		{
			// Only classification nodes get extra handling; other values are added unchanged.
			if (__Usual.ToObject(oTVI.Value) is TdbSystemClassification)
			{
				TdbSystemClassification oTdbSystemClassification = (TdbSystemClassification)__Usual.ToObject(oTVI.Value);

				if (oTdbSystemClassification.HasSystemChildren)
				{
					oTVI.Bold = true;
					this.CreateDummyItem(oTdbSystemClassification);
					TreeViewItem otviTraverser = (TreeViewItem)__Usual.ToObject(oTreeView.GetParentItem(oTVI));
					// Climbs the ancestors making each bold. It stops at the root, where the
					// parent is empty, or at the first ancestor that is already bold, because that
					// ancestor's own ancestors were bolded before it.
					while (!Empty(otviTraverser) && otviTraverser.Bold == false)
					{
						otviTraverser.Bold = true;
						oTreeView.SetItemAttributes(otviTraverser);
						otviTraverser = (TreeViewItem)__Usual.ToObject(oTreeView.GetParentItem(otviTraverser));
					}
				}
				// Attributes are applied to every classification node, whether or not it was made
				// bold.
				oTreeView.SetItemAttributes(oTVI);
			}
		}

		public override void RenameLevel(params __Usual[] args)
		{
			DynamicGUIDialog dlg;
			TreeViewItem tvi;
			TdbSystemClassification oTdbSystemClassification;
			__Array aFields;
			bool lExit = true;
			string cName = "";
			string cNumber = "";

			tvi = this.GetSelectedItem();
			if (!Empty(tvi) && __Usual.ToObject(tvi.Value) is TdbSystemClassification)
			{
				oTdbSystemClassification = (TdbSystemClassification)__Usual.ToObject(tvi.Value);
				aFields = new __Array(new __Usual[] { oTdbSystemClassification.Number, oTdbSystemClassification.Name });

				// The dialog is shown again while the number is blank. Any result other than 1
				// leaves the loop without saving; an empty name is accepted.
				while (lExit)
				{
					lExit = false;

					dlg = new DynamicGUIDialog(this, 1, Languages.Language.GetLang("LANG_RENAME_LEVEL"),
						new __Array(new __Usual[] { Languages.Language.GetLang("LANG_NUMBER"), Languages.Language.GetLang("LANG_NAME") }),
						new __Array(new __Usual[] { "C", "C" }), aFields, true);

					dlg.Show(3);
					if (dlg.Result == 1)
					{
						// Keeping the entered values means a repeated prompt shows what the user
						// typed.
						aFields = dlg.Values;
						cNumber = AllTrim((string)aFields[0]);
						cName = AllTrim((string)aFields[1]);
						if (Empty(cNumber))
						{
							InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_YOU_MUST_ENTER_NUMBER"), this);
							lExit = true;
						}
						else
						{
							oTdbSystemClassification.Number = cNumber;
							oTdbSystemClassification.Name = cName;
							oTdbSystemClassification.Save();
							// The label is refreshed only after Save, so the tree shows the stored
							// number and name.
							tvi.TextValue = oTdbSystemClassification.Label;
							this.oTreeView.SetItemAttributes(tvi);

							this.oTreeView.EnsureVisible(tvi);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds using the current cFilter without changing it. Unlike SetFilter, it also
		/// deletes all tree items, does not notify the view window and does not restore the
		/// selection.
		/// </summary>
		public virtual void RebuildSystemTree()
		{
			string cTitle = "";

			ShowWaitCursor();
			this.oTreeView.DeleteAll();
			this.ClearTreeView();

			cTitle = this.oProject.Name;
			TdbSystemClassificationLevelItemFactory oLevelItemFactory = new TdbSystemClassificationLevelItemFactory();
			if (!Empty(cFilter))
			{
				oLevelItemFactory.SystemFilter = true;
				oLevelItemFactory.ExtraParams = new __Array(new __Usual[] { cFilter });
				// E.g. project "P" with filter "ab%" gives "P - " + the translated filter label +
				// ": ab%".
				cTitle += " - " + Languages.Language.GetLang("LANG_FILTER") + ": " + cFilter;
			}

			this.aBuildFactories = new __Array(new __Usual[] { new __Usual(oLevelItemFactory) });
			this.oTopLevelItem = new TdbSystemTopItem(0, cTitle, this.oProject);
			this.BuildTreeView();
			Send(this.oTdbViewWindow.StatusBar, "SetMessage", " ", 3);
			ShowNormalCursor();
		}

		public virtual void SetFilter(string cFilter)
		{
			TdbSystemClassificationLevelItemFactory oLevelItemFactory;
			string cTitle = "";
			string cNewFilter = "";
			LevelItem oLevelItem;
			string cParentStrId = "";
			string cStrId = "";
			cNewFilter = AllTrim(cFilter);

			this.cFilter = cNewFilter;
			// E.g. " ab*c? " becomes "ab%c_".
			this.cFilter = StrTran(this.cFilter, "*", "%");
			this.cFilter = StrTran(this.cFilter, "?", "_");
			oLevelItem = (LevelItem)__Usual.ToObject(this.GetSelectedValue());
			// A selected system is remembered along with its parent; any other selected item is
			// remembered as the parent to reselect.
			if (!Empty(oLevelItem))
			{
				if (oLevelItem is TdbSystem)
				{
					cStrId = oLevelItem.StrId;
					cParentStrId = oLevelItem.ParentStrId;
				}
				else
				{
					cParentStrId = oLevelItem.StrId;
				}
			}

			Send(this.oTdbViewWindow.StatusBar, "SetMessage", Languages.Language.GetLang("LANG_LOADING_SYSTEMS"), 3);
			ShowWaitCursor();

			// The view window receives the converted filter before the tree is rebuilt.
			this.oTdbViewWindow.Notify(String2Symbol("TREEFILTERCHANGED"), this.cFilter);

			this.ClearTreeView();

			cTitle = this.oProject.Name;
			oLevelItemFactory = new TdbSystemClassificationLevelItemFactory();
			if (!Empty(this.cFilter))
			{
				oLevelItemFactory.SystemFilter = true;
				oLevelItemFactory.ExtraParams = new __Array(new __Usual[] { this.cFilter });
				// The title shows the user's trimmed text such as "ab*c?", not the converted
				// "ab%c_".
				cTitle += " - " + Languages.Language.GetLang("LANG_FILTER") + ": " + cNewFilter;
			}

			this.aBuildFactories = new __Array(new __Usual[] { new __Usual(oLevelItemFactory) });
			this.oTopLevelItem = new TdbSystemTopItem(0, cTitle, this.oProject);
			this.BuildTreeView();
			Send(this.oTdbViewWindow.StatusBar, "SetMessage", " ", 3);
			ShowNormalCursor();
			// The parent is expanded first so its filtered systems load. The old system is
			// reselected only if it still exists after filtering; otherwise the parent is
			// selected.
			if (!Empty(cStrId))
			{
				this.oTreeView.Expand(String2Symbol(cParentStrId));
				if (!Empty(this.oTreeView.GetItemAttributes(String2Symbol(cStrId))))
				{
					this.oTreeView.SelectItem(String2Symbol(cStrId));
				}
				else
				{
					this.oTreeView.SelectItem(String2Symbol(cParentStrId));
				}
			}
			else
			{
				this.oTreeView.SelectItem(String2Symbol(cParentStrId));
			}
			return;
		}

		public virtual void ShowAllChildSystems(params __Usual[] args)
		{
			if (__Usual.ToObject(IVarGet(__Usual.ToObject(this.oTreeView.GetSelectedItem()), "Value")) is TdbSystemClassification)
			{
				TdbSystemClassification oTdbSystemClassification = (TdbSystemClassification)__Usual.ToObject(IVarGet(__Usual.ToObject(this.oTreeView.GetSelectedItem()), "Value"));

				// The flags differ from ShowAllChildSystemsWithComponents only in the second
				// argument, false here and true there.
				this.oTdbViewWindow.FillListFromClassification(oTdbSystemClassification, false, true);
			}

			return;
		}

		public virtual void ShowAllChildSystemsWithComponents(params __Usual[] args)
		{
			if (__Usual.ToObject(IVarGet(__Usual.ToObject(this.oTreeView.GetSelectedItem()), "Value")) is TdbSystemClassification)
			{
				TdbSystemClassification oTdbSystemClassification = (TdbSystemClassification)__Usual.ToObject(IVarGet(__Usual.ToObject(this.oTreeView.GetSelectedItem()), "Value"));

				this.oTdbViewWindow.FillListFromClassification(oTdbSystemClassification, true, true);
			}
			return;
		}

		public override unsafe __Usual TreeViewItemDrag(params __Usual[] args)
		{
			// The first argument is the drag event; without it nothing is done.
			__Usual uEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
			if (Empty(uEvent))
			{
				return __Usual._NIL;
			}
			__Usual ret;
			Window oWin;
			// The base handler runs first, and its result is returned on every later path.
			ret = base.TreeViewItemDrag(uEvent);
			TreeViewDragEvent oEvent = (TreeViewDragEvent)__Usual.ToObject(uEvent);
			if (oEvent.IsLeftButton && !Empty(oEvent.TreeViewItem))
			{
				DBItem oDBItem = (DBItem)__Usual.ToObject(oEvent.TreeViewItem.Value);
				// With Read rights or higher, a drag of anything other than a system shows the
				// "no" cursor and ends here.
				if (oProject.User.TdbRights >= global::Domain.PermissionLevel.Read && !(oDBItem is TdbSystem))
				{
					SetCursor(LoadCursor((void*)IntPtr.Zero, new __Psz(IDC_NO)));
					ShowCursor(true);
					return ret;
				}
				// When StartDrag returns a window, the mouse is captured to that window, so it
				// receives the following mouse messages during the drag.
				oWin = (Window)__Usual.ToObject(this.oTdbViewWindow.StartDrag(this, new __Array(new __Usual[] { oDBItem })));
				if (!Empty(oWin))
				{
					SetCursor(LoadCursor((void*)IntPtr.Zero, new __Psz(IDC_NO)));
					ShowCursor(true);
					SetCapture(oWin.Handle());
				}
			}
			return ret;
		}
	}
}
