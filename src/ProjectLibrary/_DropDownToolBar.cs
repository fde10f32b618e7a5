using System;
using System.Collections.Generic;
using VO;
using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

/// <summary>
/// Usually you should inherit from _Action to create tool bar buttons. However drop down buttons are best supported when inheriting from _DropDownToolBar
/// </summary>
public class _DropDownToolBar : _ToolBar
{
    protected __Array _aDropDownMenus;

    private static readonly __Symbol SymMainToolBar = new __Symbol("MAINTOOLBAR");

    public _DropDownToolBar()
    {
    }

    public _DropDownToolBar(__Usual oProject, __Usual nPermissionGroup) : base(oProject, nPermissionGroup)
    {
        _aDropDownMenus = new __Array();
    }

    [ClipperCallingConvention(new string[] { "hToolBar", "nItemId" })]
    public virtual __Usual __GetButtonDropDownMenu(params __Usual[] args)
    {
        int nArgs = args == null ? 0 : args.Length;
        __Usual hToolBar = nArgs < 1 ? __Usual._NIL : args[0];
        __Usual nItemId = nArgs < 2 ? __Usual._NIL : args[1];

        // Matches nItemId against the first element of each drop-down entry and returns its menu;
        // returns null if the handle is zero or nothing matches.
        if (hToolBar != (__Usual)IntPtr.Zero)
        {
            for (uint i = 1; i <= RT.ALen(_aDropDownMenus); i++)
            {
                if (((IIndexer)_aDropDownMenus[(int)i - 1])[0] == nItemId)
                {
                    return ((IIndexer)_aDropDownMenus[(int)i - 1])[1];
                }
            }
        }
        return new __Usual(null);
    }

    /// <summary>
    /// Gives the button nItemId the drop-down menu oMenu, which __GetButtonDropDownMenu hands out
    /// when the button's arrow (or, with lWholeButton, the whole button) is pressed.
    /// </summary>
    public virtual void EnableButtonDropDown(int nItemId, _Menu oMenu, bool lWholeButton)
    {
        RT.AAdd(_aDropDownMenus, new __Usual(new __Array(new __Usual[] { nItemId, new __Usual(oMenu), lWholeButton })));
    }

    [ClipperCallingConvention(new string[] { })]
    public override __Usual Destroy(params __Usual[] args)
    {
        // destroy the drop down menus
        for (int i = 1; i <= (int)RT.ALen(_aDropDownMenus); i++)
        {
            // Each menu is destroyed once and cleared, so a second Destroy call skips it.
            if (!RT.Empty(((IIndexer)_aDropDownMenus[i - 1])[1]))
            {
                RT.Send(((IIndexer)_aDropDownMenus[i - 1])[1], "Destroy");
                ((IIndexer)_aDropDownMenus[i - 1])[1] = new __Usual(null);
            }
        }
        return base.Destroy();
    }

    /// <summary>
    /// changes the button text
    /// </summary>
    public virtual void SetButtonText(uint nItemID, string cText)
    {
        unsafe
        {
            List<IntPtr> stringsToRelease = new List<IntPtr>();
            _winTBBUTTONINFO lpTBBtnInfo = default(_winTBBUTTONINFO);
            try
            {
                // get the toolbars handle
                void* hToolbar;
                // Only the main toolbar is changed; if no handle is found nothing happens.
                hToolbar = __FindToolBarHandle(SymMainToolBar);
                if ((IntPtr)hToolbar != IntPtr.Zero)
                {
                    // get old style
                    lpTBBtnInfo.cbSize = (uint)sizeof(_winTBBUTTONINFO);
                    lpTBBtnInfo.dwMask = 8u;
                    Win32.SendMessage(hToolbar, 1089u, nItemID, (int)(&lpTBBtnInfo));

                    // set new style and text
                    byte fsStyle = lpTBBtnInfo.fsStyle;
                    lpTBBtnInfo.dwMask = 10u;
                    // The existing style bits are kept; the two extra flags are ORed in.
                    lpTBBtnInfo.fsStyle = (byte)(fsStyle | 8 | 16);
                    lpTBBtnInfo.pszText = new __Psz(CompilerServices.String2Psz(cText, stringsToRelease));
                    lpTBBtnInfo.cchText = cText == null ? 0 : cText.Length;

                    Win32.SendMessage(hToolbar, 1090u, nItemID, (int)(&lpTBBtnInfo));
                }
            }
            finally
            {
                // Native strings made for pszText are released even if SendMessage throws.
                CompilerServices.String2PszRelease(stringsToRelease);
            }
        }
    }

}
