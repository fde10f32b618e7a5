/*
 * Builds Windows menus whose items are filtered by the project user's permissions. Items come in
 * as submenus, separators, numeric ids (the action id plus 1024, used to look up the project's
 * action) or Action objects. Each item must pass HasPermission or it is left out, and a refused
 * submenu is destroyed. New item ids come from a counter in Library_XSharp.Functions that is
 * shared with other code. Other helpers work on the native menu handle through Win32 calls: they
 * find items by text, gray items, empty the menu or mark a default item. Most add paths read
 * oProject.User, so a project must be passed to the constructor.
 */
using System;
using System.Collections.Generic;
using Domain;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static VOWin32APILibrary.Functions;
using static XSharp.RT.Functions;
using Action = Torvoza.Galtenix.Classes.Action;

/// <summary>
/// The Menu class.
/// </summary>
public class _Menu : Menu
{
	/// <summary>
	/// Fallback permission, used when no permission is passed and when the constructor gets no
	/// numeric group.
	/// </summary>
	private const int _NO_PERMISSION = 888;
	/// <summary>
	/// Win32 menu flags for addressing an item by position, graying it, making a popup, selecting
	/// the state field and marking the default item.
	/// </summary>
	private const uint MF_BYPOSITION = 0x400;
	private const uint MF_GRAYED = 0x1;
	private const uint MF_POPUP = 0x10;
	private const uint MIIM_STATE = 0x1;
	private const uint MFS_DEFAULT = 0x1000;

	#region Members
	protected Project oProject;
	protected int nPermissionGroup;
	#endregion
	/// <summary>_Menu(oProject, nPermissionGroup): a menu whose items the project's user sees as the permission group allows.</summary>
	public _Menu(params __Usual[] args)
	{
		// A missing first argument leaves oProject null; a missing or non-numeric second argument
		// gives _NO_PERMISSION.
		int nArgs = args == null ? 0 : args.Length;
		oProject = nArgs > 0 ? __Usual.ToObject(args[0]) as Project : null;
		nPermissionGroup = nArgs > 1 && IsNumeric(args[1]) ? (int)args[1] : _NO_PERMISSION;
	}

	#region Access
	protected virtual int _NextMenuId
	{
		get
		{
			// The shared counter is incremented before it is read, so each call returns a new id;
			// for example, a counter of 500 yields 501.
			return Library_XSharp.Functions.MenuIDCounter += 1;
		}
	}
	public virtual int PermissionGroup
	{
		get
		{
			return nPermissionGroup;
		}
	}
	#endregion
	#region Methods
	public virtual void _SetAutoUpDate(string cLable)
	{
		// Native buffer that GetMenuString fills with each item's text; it is freed on both exit
		// paths.
		__Psz c = StringAlloc("                     ");
		int i = GetMenuItemCount(Handle());
		if (i <= 0)
		{
			MemFree((IntPtr)c);
			return;
		}
		// Walks positions 0 to i-1 and calls SetAutoUpdate on every item whose text equals cLable,
		// so duplicate labels all get it.
		for (uint n = 0; n <= (uint)(i - 1); n++)
		{
			GetMenuString(Handle(), n, c, 20, MF_BYPOSITION);
			if (__StringEquals(Psz2String(c), cLable))
			{
				SetAutoUpdate(n);
			}
		}
		MemFree((IntPtr)c);
	}

	public virtual int Add(string cMenuText, __Symbol sMethod, int nPermission, bool lEnableItem, int nGroupPermission)
	{
		HyperLabel oLbl;
		Action oAction;
		int nId = _NextMenuId;

		oLbl = new HyperLabel(sMethod, Library_XSharp.Functions.EscapeAmpersand(cMenuText), cMenuText, cMenuText);
		oAction = new Action(nId, 133, 0, "", nPermission, nGroupPermission, new __Usual(oLbl));

		// Goes through the Action branch of AppendItem, which checks permission and adds the item
		// disabled. The id is still consumed and returned when permission is refused.
		AppendItem(new __Usual(oAction));

		if (lEnableItem)
		{
			EnableItem(nId);
		}

		return nId;
	}

	/// <summary>
	/// Adds the item of a fixed action id (one the window enables by selection) that calls cMethod,
	/// labelled by the text of cLangKey, for the menu's permission group.
	/// </summary>
	protected void _AddAction(int nAID, string cMethod, string cLangKey)
	{
		string cCaption = Languages.Language.GetLang(cLangKey);
		// Passing an Action object sends the item through the permission check in AppendItem's
		// Action branch.
		AppendItem(new Action(nAID, 0, 0, cCaption, _NO_PERMISSION, nPermissionGroup, new HyperLabel(new __Symbol(cMethod), cCaption, cCaption, cCaption)));
	}

	public override __Usual AppendItem(params __Usual[] aArgs)
	{
		_Menu oObj;
		Action oAction;

		HyperLabel oLabel;
		bool lResult = false;
		int nArgs = aArgs == null ? 0 : aArgs.Length;
		// The arguments are the item, an optional permission (defaulting to _NO_PERMISSION) and an
		// extra value, which is a submenu caption or a caption prefix.
		__Usual xNewItem = nArgs < 1 ? __Usual._NIL : aArgs[0];
		__Usual nPermission = nArgs < 2 ? __Usual._NIL : aArgs[1];
		__Usual xExtra = nArgs < 3 ? __Usual._NIL : aArgs[2];

		Default(ref nPermission, _NO_PERMISSION);

		//Submenu
		if (IsInstanceOfUsual(xNewItem, "_Menu"))
		{
			oObj = (_Menu)__Usual.ToObject(xNewItem);

			// Checks the submenu's own group against the given permission; a refused submenu is
			// destroyed rather than kept.
			if (oProject.User.HasPermission(oObj.PermissionGroup, (int)nPermission))
			{
				lResult = (bool)base.AppendItem(new __Usual(oObj), xExtra);
				// Grays the new submenu at once, finding it by its caption in xExtra.
				EnableSubMenu((string)xExtra, false);
			}
			else
			{
				oObj.Destroy();
			}
		}
		//Default submenu?
		else if (IsInstanceOfUsual(xNewItem, "Menu"))
		{
			// A plain Menu is appended without any permission check.
			lResult = (bool)base.AppendItem(xNewItem, xExtra);
		}
		//Method created
		else if (IsNumeric(xNewItem))
		{
			//Separator
			if (xNewItem == -1)
			{
				if (oProject.User.HasPermission(nPermissionGroup, (int)nPermission))
				{
					lResult = (bool)base.AppendItem(-1);
				}
			}
			else
			{
				// Example: the id 1030 looks up project action 6. An unknown action appends
				// nothing and returns false.
				oAction = oProject.Action((int)(xNewItem - 1024));
				// An unknown action adds nothing, as in the toolbar.
				if (oAction == null)
				{
					return lResult;
				}
				oLabel = oAction.HyperLabel;

				if (IsString(xExtra))
				{
					// A string extra prefixes the caption; for example, "Edit" and "Copy" give
					// "Edit - Copy".
					oLabel = new HyperLabel(oLabel.NameSym, xExtra + " - " + oLabel.Caption, oLabel.Description, oLabel.HelpContext);
				}

				if (oProject.User.HasPermission(oAction.PermissionGroup, oAction.Permission))
				{
					// Permitted actions are added disabled; callers must enable them afterwards.
					lResult = (bool)base.AppendItem(oAction.AID, new __Usual(oLabel));
					DisableItem(oAction.AID);
				}
			}
		}
		else if (IsInstanceOfUsual(xNewItem, "Action"))
		{
			oAction = (Action)__Usual.ToObject(xNewItem);

			if (oProject.User.HasPermission(oAction.PermissionGroup, oAction.Permission))
			{
				lResult = (bool)base.AppendItem(oAction.AID, new __Usual(oAction.HyperLabel));
				DisableItem(oAction.AID);
			}
		}

		return lResult;
	}

	public virtual int AppendItemFor(__Symbol sMethod, string cName, EquipmentListType oListType, bool lEnable, int nPermission)
	{
		return AppendItemFor(sMethod, cName, oListType, lEnable, null, nPermission);
	}

	public virtual int AppendItemFor(__Symbol sMethod, string cName, EquipmentListType oListType, bool lEnable, Menu oMenu, int nPermission)
	{
		HyperLabelWithCargo oLabel;
		Action oAction;
		int nId;

		// The method symbol gets "ListType" appended (for example, Open becomes OpenListType), and
		// the list type is carried as the label's cargo.
		oLabel = new HyperLabelWithCargo(String2Symbol(Symbol2String(sMethod) + "ListType"), cName, __Usual._NIL, cName);
		oLabel.Cargo = new __Usual(oListType);

		// Uses the same shared counter as _NextMenuId, so ids from both methods do not collide.
		nId = ++Library_XSharp.Functions.MenuIDCounter;

		oAction = new Action(nId, 132, 0, "", nPermission, nPermissionGroup, new __Usual(oLabel));
		AppendItem(new __Usual(oAction));

		// The explicit enable or disable is needed because AppendItem always adds the item
		// disabled.
		if (lEnable)
		{
			EnableItem(nId);
		}
		else
		{
			DisableItem(nId);
		}

		//Action register to menu like the other items
		if (oMenu != null)
		{
			// Also registers the action in oMenu so that menu knows the item too.
			oMenu.RegisterItem(oAction.AID, new __Usual(oLabel));
		}

		return nId;
	}

	public virtual void ClearMenu(params __Usual[] aArgs)
	{
		int n;
		int nCount = GetMenuItemCount(Handle());
		if (nCount <= 0)
		{
			return;
		}

		// Deletes from the last position to the first because later positions shift after each
		// delete; a forward loop would skip items.
		for (n = nCount - 1; n >= 0; n--)
		{
			DeleteMenu(Handle(), (uint)n, MF_BYPOSITION);
		}
	}

	public virtual void EnableSubMenu(string cDesc, bool lEnable)
	{
		__Psz c;
		int i = GetMenuItemCount(Handle());
		if (i <= 0)
		{
			return;
		}

		// Buffer for item texts of up to 40 characters, freed after the loop.
		c = StringAlloc("                                         ");
		for (uint n = 0; n <= (uint)(i - 1); n++)
		{
			GetMenuString(Handle(), n, c, 40, MF_BYPOSITION);
			// Matches either the raw or the ampersand-escaped caption, and changes every matching
			// item, not only the first.
			if (__StringEquals(Psz2String(c), cDesc) || __StringEquals(Psz2String(c), Library_XSharp.Functions.EscapeAmpersand(cDesc)))
			{
				if (lEnable)
				{
					EnableMenuItem(Handle(), n, MF_BYPOSITION);
				}
				else
				{
					EnableMenuItem(Handle(), n, MF_BYPOSITION | MF_GRAYED);
				}
			}
		}
		MemFree((IntPtr)c);
	}

	public override __Usual InsertItem(params __Usual[] aArgs)
	{
		_Menu oObj;
		Action oAction;

		bool lResult = false;
		int nArgs = aArgs == null ? 0 : aArgs.Length;
		__Usual xNewItem = nArgs < 1 ? __Usual._NIL : aArgs[0];
		__Usual nPermission = nArgs < 2 ? __Usual._NIL : aArgs[1];
		__Usual xExtra = nArgs < 3 ? __Usual._NIL : aArgs[2];
		__Usual nBeforeId = nArgs < 4 ? __Usual._NIL : aArgs[3];
		// Collects the native strings made from captions; the finally block releases them even
		// when an exception is thrown.
		List<IntPtr> aHandles = new List<IntPtr>();

		try
		{
			Default(ref nPermission, _NO_PERMISSION);

			//Submenu
			if (IsInstanceOfUsual(xNewItem, "_Menu"))
			{
				oObj = (_Menu)__Usual.ToObject(xNewItem);
				if (oProject.User.HasPermission(oObj.PermissionGroup, (int)nPermission))
				{
					oObj.SetParent(new __Usual(this));
					AddChild(new __Usual(oObj));
					// nBeforeId is 1-based, so a value of 3 inserts at position 2. The submenu is
					// linked as a child first and is inserted grayed.
					lResult = InsertMenu(hMenu, (uint)(nBeforeId - 1), MF_BYPOSITION | MF_POPUP | MF_GRAYED, oObj.Handle(), new __Psz(XSharp.Internal.CompilerServices.String2Psz((string)xExtra, aHandles)));
				}
				else
				{
					oObj.Destroy();
				}
			}
			//Method created
			else if (IsNumeric(xNewItem))
			{
				if (xNewItem == -1)
				{
					if (oProject.User.HasPermission(nPermissionGroup, (int)nPermission))
					{
						lResult = (bool)base.InsertItem(-1, __Usual._NIL, nBeforeId);
					}
				}
				else
				{
					oAction = oProject.Action((int)(xNewItem - 1024));

					// An unknown action fails the check, so nothing is inserted and false is
					// returned.
					if (oAction != null && oProject.User.HasPermission(oAction.PermissionGroup, oAction.Permission))
					{
						lResult = (bool)base.InsertItem(oAction.AID, new __Usual(oAction.HyperLabel), nBeforeId);
						DisableItem(oAction.AID);
					}
				}
			}
			else if (IsInstanceOfUsual(xNewItem, "Action"))
			{
				oAction = (Action)__Usual.ToObject(xNewItem);

				if (oProject.User.HasPermission(oAction.PermissionGroup, oAction.Permission))
				{
					lResult = (bool)base.InsertItem(oAction.AID, new __Usual(oAction.HyperLabel), nBeforeId);
					DisableItem(oAction.AID);
				}
			}
		}
		finally
		{
			XSharp.Internal.CompilerServices.String2PszRelease(aHandles);
		}

		return lResult;
	}

	public virtual void RegisterItemByAID(int nAID)
	{
		// Removes the 1024 offset used by numeric menu ids before looking up the action.
		Action oAction = oProject.Action(nAID - 1024);

		if (oAction != null)
		{
			RegisterItem(nAID, new __Usual(oAction.HyperLabel));
		}
	}

	public virtual unsafe void SetDefault(uint nAID)
	{
		_winMENUITEMINFO* pMenuItemInfo;

		// cbSize must be set before the Win32 calls. Passing false means nAID is an item id, not a
		// position.
		pMenuItemInfo = (_winMENUITEMINFO*)(void*)MemAlloc((uint)sizeof(_winMENUITEMINFO));
		pMenuItemInfo->cbSize = (uint)sizeof(_winMENUITEMINFO);
		pMenuItemInfo->fMask = MIIM_STATE;

		GetMenuItemInfo(Handle(), nAID, false, pMenuItemInfo);
		// The current state is read first and MFS_DEFAULT is ORed in, so bits already set (such as
		// grayed) are kept.
		pMenuItemInfo->fState = pMenuItemInfo->fState | MFS_DEFAULT;

		pMenuItemInfo->fMask = MIIM_STATE;
		SetMenuItemInfo(Handle(), nAID, false, pMenuItemInfo);

		MemFree((IntPtr)pMenuItemInfo);
	}

	#endregion
}
