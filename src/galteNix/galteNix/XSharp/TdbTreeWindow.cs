/*
 * Provides the shared tree behaviour for project views: adding a child through the selected item's
 * own factory, passing component adds to the view window, and moving focus back to the tree after
 * a selection change. StartMidafenTopWindow creates and shows a view window for the current
 * project under a native owner handle and later disposes of it. Start must be called before
 * Dispose or the TdbViewWindow getter, because both rely on the window it creates.
 */
using System;
using Torvoza.Galtenix.Classes;
using XSharp;
using VO;
using static XSharp.RT.Functions;

namespace galteNix
{
	public class TdbTreeWindow : PartialLevelItemTreeWindow
	{
		protected TdbViewWindow oTdbViewWindow;
		/// <summary>
		/// Write-only. It must be set before AddComponent or the drag handling is used, since both
		/// call oTdbViewWindow.
		/// </summary>
		public virtual TdbViewWindow TdbViewWindow { set { oTdbViewWindow = value; } }

		public TdbTreeWindow()
		{
		}

		public TdbTreeWindow(object oOwner, Project oProject) : base(oOwner, oProject)
		{
		}

		public override void Add(int nType)
		{
			TdbLevelItem oTdbLevelItem;

			// When nothing is selected, Add returns without doing anything.
			oTdbLevelItem = (TdbLevelItem)__Usual.ToObject(IVarGet(__Usual.ToObject(this.oTreeView.GetSelectedItem()), "Value"));
			if (Empty(oTdbLevelItem))
			{
				return;
			}
			LevelItemFactory oLevelItemFactory = oTdbLevelItem.Factory;
			// The parent's own factory builds the child from the type code; an empty result aborts
			// the add.
			TdbLevelItem oTdbItemChild = (TdbLevelItem)oLevelItemFactory.CreateChild(oTdbLevelItem, this.oProject, nType);

			if (Empty(oTdbItemChild))
			{
				return;
			}

			// The child is appended to the parent item before it is inserted into the tree view.
			oTdbLevelItem.AppendChild(oTdbItemChild);
			this.AddLevelItem(oTdbItemChild);

			return;
		}

		public virtual void AddComponent(params __Usual[] args)
		{
			TdbSystem oTdbSystem = (TdbSystem)__Usual.ToObject(IVarGet(__Usual.ToObject(this.oTreeView.GetSelectedItem()), "Value"));
			if (Empty(oTdbSystem))
			{
				return;
			}
			this.oTdbViewWindow._AddComponent(oTdbSystem);
			return;
		}

		public virtual void AddSystem(params __Usual[] args)
		{
			// Type code 2 is passed to CreateChild for systems, and 1 for classifications.
			this.Add(2);
			return;
		}

		public virtual void AddSystemClassification(params __Usual[] args)
		{
			this.Add(1);
			return;
		}

		public override void DeleteLevel(params __Usual[] args)
		{
			this.DeleteLevelItem();
			return;
		}

		public override __Usual TreeViewSelectionChanged(params __Usual[] args)
		{
			__Usual oTVSE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
			base.TreeViewSelectionChanged(oTVSE);
			// Focus is moved back to the tree after the base class handles the selection change.
			this.oTreeView.SetFocus();
			return __Usual._NIL;
		}
	}

	public class StartMidafenTopWindow
	{
		private TdbViewWindow oWindow;

		public virtual TdbViewWindow TdbViewWindow { get { return oWindow; } }

		public virtual unsafe IntPtr Start(IntPtr ptrOwner)
		{
			oWindow = new TdbViewWindow((IntPtr)ptrOwner.ToPointer(), (Project)ProjectBase.CurrentInstance);
			oWindow.Show();
			return oWindow.Handle();
		}

		public virtual void Dispose()
		{
			oWindow.Dispose();
			return;
		}
	}
}
