// Stand-in for VOWin32APILibrary: the Win32 constants the legacy code names and the Win32 functions it
// calls, declared as P/Invoke to the real Windows functions (user32, gdi32, shell32, kernel32, comctl32
// messages); PostMessage to a stand-in window queues it for the window's Dispatch. Handles are PTR
// (XSharp.__Ptr). Also the Win32 structures the code fills (namespace VO).
using System;
using System.Runtime.InteropServices;
using XSharp;

namespace VOWin32APILibrary
{
    public static unsafe partial class Functions
    {
        // registry roots
        public static readonly __Ptr HKEY_CLASSES_ROOT = new IntPtr(unchecked((int)0x80000000));
        public static readonly __Ptr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
        public static readonly __Ptr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));

        // cursors
        public const int IDC_ARROW = 32512;
        public const int IDC_IBEAM = 32513;
        public const int IDC_WAIT = 32514;
        public const int IDC_CROSS = 32515;
        public const int IDC_SIZEALL = 32646;
        public const int IDC_NO = 32648;
        public const int IDC_HAND = 32649;

        // dialog results
        public const int IDOK = 1;
        public const int IDCANCEL = 2;
        public const int IDABORT = 3;
        public const int IDRETRY = 4;
        public const int IDIGNORE = 5;
        public const int IDYES = 6;
        public const int IDNO = 7;

        // message box types
        public const uint MB_OK = 0x0;
        public const uint MB_OKCANCEL = 0x1;
        public const uint MB_YESNOCANCEL = 0x3;
        public const uint MB_YESNO = 0x4;
        public const uint MB_ICONERROR = 0x10;
        public const uint MB_ICONQUESTION = 0x20;
        public const uint MB_ICONWARNING = 0x30;
        public const uint MB_ICONINFORMATION = 0x40;

        // window styles
        public const uint WS_OVERLAPPED = 0x00000000;
        public const uint WS_POPUP = 0x80000000;
        public const uint WS_CHILD = 0x40000000;
        public const uint WS_VISIBLE = 0x10000000;
        public const uint WS_DISABLED = 0x08000000;
        public const uint WS_CLIPSIBLINGS = 0x04000000;
        public const uint WS_CLIPCHILDREN = 0x02000000;
        public const uint WS_BORDER = 0x00800000;
        public const uint WS_DLGFRAME = 0x00400000;
        public const uint WS_VSCROLL = 0x00200000;
        public const uint WS_HSCROLL = 0x00100000;
        public const uint WS_SYSMENU = 0x00080000;
        public const uint WS_THICKFRAME = 0x00040000;
        public const uint WS_GROUP = 0x00020000;
        public const uint WS_TABSTOP = 0x00010000;
        public const uint WS_EX_TRANSPARENT = 0x00000020;
        public const uint WS_EX_CLIENTEDGE = 0x00000200;
        public const uint WS_EX_STATICEDGE = 0x00020000;

        // edit, button, static, list styles
        public const uint ES_LEFT = 0x0;
        public const uint ES_CENTER = 0x1;
        public const uint ES_RIGHT = 0x2;
        public const uint ES_MULTILINE = 0x4;
        public const uint ES_UPPERCASE = 0x8;
        public const uint ES_PASSWORD = 0x20;
        public const uint ES_AUTOVSCROLL = 0x40;
        public const uint ES_AUTOHSCROLL = 0x80;
        public const uint ES_READONLY = 0x800;
        public const uint ES_WANTRETURN = 0x1000;
        public const uint ES_NUMBER = 0x2000;
        public const uint BS_PUSHBUTTON = 0x0;
        public const uint BS_DEFPUSHBUTTON = 0x1;
        public const uint BS_CHECKBOX = 0x2;
        public const uint BS_AUTOCHECKBOX = 0x3;
        public const uint BS_AUTORADIOBUTTON = 0x9;
        public const uint BS_LEFTTEXT = 0x20;
        public const uint BS_ICON = 0x40;
        public const uint BS_BITMAP = 0x80;
        public const uint SS_LEFT = 0x0;
        public const uint SS_CENTER = 0x1;
        public const uint SS_RIGHT = 0x2;
        public const uint SS_CENTERIMAGE = 0x200;
        public const uint LVS_SINGLESEL = 0x4;
        public const uint LVS_SHOWSELALWAYS = 0x8;
        public const uint LVS_EX_GRIDLINES = 0x1;
        public const uint LVS_EX_CHECKBOXES = 0x4;
        public const uint LVS_EX_FULLROWSELECT = 0x20;
        public const int LVSCW_AUTOSIZE = -1;
        public const int LVSCW_AUTOSIZE_USEHEADER = -2;
        public const uint TVS_HASBUTTONS = 0x1;
        public const uint TVS_HASLINES = 0x2;
        public const uint TVS_LINESATROOT = 0x4;
        public const uint TVS_EDITLABELS = 0x8;
        public const uint TVS_SHOWSELALWAYS = 0x20;
        public const uint TVS_CHECKBOXES = 0x100;
        public const uint CBS_DROPDOWN = 0x2;
        public const uint CBS_DROPDOWNLIST = 0x3;
        public const uint ILC_MASK = 0x1;
        public const uint ILC_COLOR32 = 0x20;

        // messages
        public const uint WM_SETFOCUS = 0x0007;
        public const uint WM_KILLFOCUS = 0x0008;
        public const uint WM_PAINT = 0x000F;
        public const uint WM_CLOSE = 0x0010;
        public const uint WM_SETCURSOR = 0x0020;
        public const uint WM_NOTIFY = 0x004E;
        public const uint WM_GETDLGCODE = 0x0087;
        public const uint WM_NCLBUTTONDOWN = 0x00A1;
        public const uint WM_KEYDOWN = 0x0100;
        public const uint WM_KEYUP = 0x0101;
        public const uint WM_CHAR = 0x0102;
        public const uint WM_SYSKEYDOWN = 0x0104;
        public const uint WM_COMMAND = 0x0111;
        public const uint WM_SYSCOMMAND = 0x0112;
        public const uint WM_TIMER = 0x0113;
        public const uint WM_HSCROLL = 0x0114;
        public const uint WM_VSCROLL = 0x0115;
        public const uint WM_MOUSEMOVE = 0x0200;
        public const uint WM_LBUTTONDOWN = 0x0201;
        public const uint WM_LBUTTONUP = 0x0202;
        public const uint WM_LBUTTONDBLCLK = 0x0203;
        public const uint WM_RBUTTONDOWN = 0x0204;
        public const uint WM_RBUTTONUP = 0x0205;
        public const uint WM_MOUSEWHEEL = 0x020A;
        public const uint WM_USER = 0x0400;
        public const uint EM_SETSEL = 0x00B1;
        public const uint EM_GETSEL = 0x00B0;
        public const uint SC_SIZE = 0xF000;
        public const uint SC_MOVE = 0xF010;
        public const uint SC_CLOSE = 0xF060;

        // scroll bar codes
        public const int SB_HORZ = 0;
        public const int SB_VERT = 1;
        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;
        public const int SB_PAGEUP = 2;
        public const int SB_PAGEDOWN = 3;
        public const int SB_THUMBPOSITION = 4;
        public const int SB_THUMBTRACK = 5;
        public const int SB_TOP = 6;
        public const int SB_BOTTOM = 7;
        public const int SB_ENDSCROLL = 8;

        // menus
        public const uint MF_BYCOMMAND = 0x0;
        public const uint MF_ENABLED = 0x0;
        public const uint MF_GRAYED = 0x1;
        public const uint MF_DISABLED = 0x2;
        public const uint MF_CHECKED = 0x8;
        public const uint MF_POPUP = 0x10;
        public const uint MF_SEPARATOR = 0x800;
        public const uint MF_BYPOSITION = 0x400;
        public const uint MIIM_STATE = 0x1;
        public const uint MFS_GRAYED = 0x3;
        public const uint MFS_CHECKED = 0x8;
        public const uint MFS_DEFAULT = 0x1000;
        public const uint MIIM_ID = 0x2;
        public const uint MIIM_SUBMENU = 0x4;
        public const uint MIIM_STRING = 0x40;
        public const uint MIIM_FTYPE = 0x100;

        // window long indexes
        public const int GWL_WNDPROC = -4;
        public const int GWL_ID = -12;
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;

        // show window
        public const int SW_HIDE = 0;
        public const int SW_SHOWNORMAL = 1;
        public const int SW_SHOW = 5;
        public const int SW_MINIMIZE = 6;
        public const int SW_RESTORE = 9;

        // draw text
        public const uint DT_LEFT = 0x0;
        public const uint DT_CENTER = 0x1;
        public const uint DT_RIGHT = 0x2;
        public const uint DT_VCENTER = 0x4;
        public const uint DT_SINGLELINE = 0x20;
        public const uint DT_CALCRECT = 0x400;

        // file attributes
        public const uint FILE_ATTRIBUTE_READONLY = 0x1;
        public const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        // virtual keys
        public const int VK_LBUTTON = 0x01;
        public const int VK_RBUTTON = 0x02;
        public const int VK_BACK = 0x08;
        public const int VK_TAB = 0x09;
        public const int VK_RETURN = 0x0D;
        public const int VK_SHIFT = 0x10;
        public const int VK_CONTROL = 0x11;
        public const int VK_MENU = 0x12;
        public const int VK_ESCAPE = 0x1B;
        public const int VK_SPACE = 0x20;
        public const int VK_PRIOR = 0x21;
        public const int VK_NEXT = 0x22;
        public const int VK_END = 0x23;
        public const int VK_HOME = 0x24;
        public const int VK_LEFT = 0x25;
        public const int VK_UP = 0x26;
        public const int VK_RIGHT = 0x27;
        public const int VK_DOWN = 0x28;
        public const int VK_INSERT = 0x2D;
        public const int VK_DELETE = 0x2E;
        public const int VK_APPS = 0x5D;
        public const int VK_F1 = 0x70;
        public const int VK_F2 = 0x71;
        public const int VK_F3 = 0x72;
        public const int VK_F4 = 0x73;
        public const int VK_F5 = 0x74;
        public const int VK_F6 = 0x75;
        public const int VK_F7 = 0x76;
        public const int VK_F8 = 0x77;
        public const int VK_F9 = 0x78;
        public const int VK_F10 = 0x79;
        public const int VK_F11 = 0x7A;
        public const int VK_F12 = 0x7B;

        // open file dialog flags
        public const uint OFN_READONLY = 0x1;
        public const uint OFN_OVERWRITEPROMPT = 0x2;
        public const uint OFN_HIDEREADONLY = 0x4;
        public const uint OFN_SHOWHELP = 0x10;
        public const uint OFN_ALLOWMULTISELECT = 0x200;
        public const uint OFN_PATHMUSTEXIST = 0x800;
        public const uint OFN_FILEMUSTEXIST = 0x1000;
        public const uint OFN_EXPLORER = 0x80000;
        public const uint OFN_ENABLESIZING = 0x800000;

        // edit notifications
        public const uint EN_SETFOCUS = 0x100;
        public const uint EN_KILLFOCUS = 0x200;
        public const uint EN_CHANGE = 0x300;
        public const uint EN_UPDATE = 0x400;

        public static uint MAKEWPARAM(ushort low, ushort high) => (uint)(low | (high << 16));
        public static uint MAKEWPARAM(ushort low, uint high) => (uint)(low | (high << 16));
        public static int MAKELPARAM(ushort low, ushort high) => low | (high << 16);

        // common controls messages
        private const uint TCM_FIRST = 0x1300;
        private const uint TCM_GETCURSEL = TCM_FIRST + 11;
        private const uint TCM_SETITEMA = TCM_FIRST + 6;
        private const uint TCM_SETITEMSIZE = TCM_FIRST + 41;
        private const uint TCM_HITTEST = TCM_FIRST + 13;
        private const uint LVM_FIRST = 0x1000;
        private const uint LVM_SETCOLUMNWIDTH = LVM_FIRST + 30;

        private const string User32 = "user32.dll";

        [DllImport(User32, EntryPoint = "LockWindowUpdate")] private static extern bool _LockWindowUpdate(__Ptr hWnd);

        /// <summary>Off Windows the stand-in draws no window, so nothing is locked (false).</summary>
        public static bool LockWindowUpdate(__Ptr hWnd) => OperatingSystem.IsWindows() && _LockWindowUpdate(hWnd);

        /// <summary>LockWindowUpdate with a window, a handle, or null to unlock.</summary>
        public static bool LockWindowUpdate(object hWnd)
        {
            object o = hWnd is __Usual u ? __Usual.ToObject(u) : hWnd;
            __Ptr p = o is VO.Window w ? w.Handle() : o is VO.Control c ? c.Handle() : o is IntPtr ip ? ip : o is __Ptr pp ? pp : IntPtr.Zero;
            return LockWindowUpdate(p);
        }
        [DllImport(User32, EntryPoint = "GetKeyState")] private static extern short _GetKeyState(int nVirtKey);

        /// <summary>Off Windows the stand-in has no keyboard: no key is down (0).</summary>
        public static short GetKeyState(int nVirtKey) => OperatingSystem.IsWindows() ? _GetKeyState(nVirtKey) : (short)0;
        [DllImport(User32)] public static extern short GetAsyncKeyState(int nVirtKey);
        [DllImport(User32)] public static extern __Ptr SetCursor(__Ptr hCursor);
        [DllImport(User32, EntryPoint = "LoadCursorA")] public static extern __Ptr LoadCursor(__Ptr hInstance, __Psz lpCursorName);
        [DllImport(User32)] public static extern int ShowCursor(bool bShow);
        [DllImport(User32)] public static extern __Ptr SetCapture(__Ptr hWnd);
        [DllImport(User32)] public static extern bool ReleaseCapture();
        [DllImport(User32, EntryPoint = "SendMessageA")] private static extern int _SendMessage(__Ptr hWnd, uint msg, uint wParam, int lParam);
        [DllImport(User32, EntryPoint = "SendMessageA")] private static extern int _SendMessage(__Ptr hWnd, uint msg, uint wParam, IntPtr lParam);

        /// <summary>Off Windows the stand-in draws no window, so no window answers a message (0).</summary>
        public static int SendMessage(__Ptr hWnd, uint msg, uint wParam, int lParam) => OperatingSystem.IsWindows() ? _SendMessage(hWnd, msg, wParam, lParam) : 0;
        public static int SendMessage(__Ptr hWnd, uint msg, uint wParam, IntPtr lParam) => OperatingSystem.IsWindows() ? _SendMessage(hWnd, msg, wParam, lParam) : 0;
        [DllImport(User32, EntryPoint = "PostMessageA")] private static extern bool _PostMessage(__Ptr hWnd, uint msg, uint wParam, int lParam);

        /// <summary>A message to a stand-in window waits in its thread's queue (VOGUIClasses.Functions.Post); others go to Windows.</summary>
        public static bool PostMessage(__Ptr hWnd, uint msg, uint wParam, int lParam)
            => VOGUIClasses.Functions.Post(hWnd, msg, wParam, lParam) || _PostMessage(hWnd, msg, wParam, lParam);
        [DllImport(User32)] public static extern bool EnableWindow(__Ptr hWnd, bool bEnable);
        [DllImport(User32)] public static extern __Ptr SetParent(__Ptr hWndChild, __Ptr hWndNewParent);
        [DllImport(User32)] public static extern __Ptr GetParent(__Ptr hWnd);
        [DllImport(User32)] public static extern __Ptr SetFocus(__Ptr hWnd);
        [DllImport(User32)] public static extern __Ptr GetFocus();
        [DllImport(User32)] public static extern bool ShowWindow(__Ptr hWnd, int nCmdShow);
        [DllImport(User32)] public static extern bool IsWindow(__Ptr hWnd);
        [DllImport(User32)] public static extern bool IsWindowVisible(__Ptr hWnd);
        [DllImport(User32)] public static extern bool InvalidateRect(__Ptr hWnd, void* lpRect, bool bErase);
        [DllImport(User32)] public static extern bool UpdateWindow(__Ptr hWnd);
        [DllImport(User32)] public static extern bool MoveWindow(__Ptr hWnd, int x, int y, int width, int height, bool repaint);
        [DllImport(User32, EntryPoint = "GetWindowLongA")] public static extern int GetWindowLong(__Ptr hWnd, int nIndex);
        [DllImport(User32, EntryPoint = "SetWindowLongA")] public static extern int SetWindowLong(__Ptr hWnd, int nIndex, int dwNewLong);
        [DllImport(User32, EntryPoint = "GetScrollPos")] private static extern int _GetScrollPos(__Ptr hWnd, int nBar);

        /// <summary>Off Windows the stand-in draws no window, so no scroll bar has moved (0), as SendMessage answers.</summary>
        public static int GetScrollPos(__Ptr hWnd, int nBar) => OperatingSystem.IsWindows() ? _GetScrollPos(hWnd, nBar) : 0;
        [DllImport(User32)] public static extern int SetScrollPos(__Ptr hWnd, int nBar, int nPos, bool bRedraw);
        [DllImport(User32, EntryPoint = "GetMenuItemCount")] private static extern int _GetMenuItemCount(__Ptr hMenu);
        [DllImport(User32, EntryPoint = "SetMenuDefaultItem")] private static extern bool _SetMenuDefaultItem(__Ptr hMenu, uint uItem, uint fByPos);
        [DllImport(User32, EntryPoint = "GetMenuStringA")] private static extern int _GetMenuString(__Ptr hMenu, uint uIDItem, __Psz lpString, int cchMax, uint flags);
        [DllImport(User32)] public static extern bool ScrollWindow(__Ptr hWnd, int xAmount, int yAmount, VO._winRECT* lpRect, VO._winRECT* lpClipRect);
        [DllImport(User32, EntryPoint = "EnableMenuItem")] private static extern bool _EnableMenuItem(__Ptr hMenu, uint uIDEnableItem, uint uEnable);
        [DllImport(User32, EntryPoint = "DeleteMenu")] private static extern bool _DeleteMenu(__Ptr hMenu, uint uPosition, uint uFlags);
        [DllImport(User32)] public static extern bool RemoveMenu(__Ptr hMenu, uint uPosition, uint uFlags);
        [DllImport(User32, EntryPoint = "InsertMenuA")] public static extern bool InsertMenu(__Ptr hMenu, uint uPosition, uint uFlags, __Ptr uIDNewItem, __Psz lpNewItem);
        [DllImport(User32, EntryPoint = "GetMenuItemInfoA")] private static extern bool _GetMenuItemInfo(__Ptr hMenu, uint item, bool byPosition, VO._winMENUITEMINFO* lpmii);
        [DllImport(User32, EntryPoint = "SetMenuItemInfoA")] private static extern bool _SetMenuItemInfo(__Ptr hMenu, uint item, bool byPosition, VO._winMENUITEMINFO* lpmii);
        [DllImport(User32, EntryPoint = "DrawTextA")] public static extern int DrawText(__Ptr hDC, __Psz lpString, int nCount, VO._winRECT* lpRect, uint uFormat);
        [DllImport(User32, EntryPoint = "MessageBoxA")] public static extern int MessageBox(__Ptr hWnd, __Psz lpText, __Psz lpCaption, uint uType);
        [DllImport("gdi32.dll")] public static extern bool DeleteObject(__Ptr hObject);
        [DllImport("shell32.dll", EntryPoint = "ShellExecuteA")] private static extern __Ptr _ShellExecute(__Ptr hWnd, __Psz lpOperation, __Psz lpFile, __Psz lpParameters, __Psz lpDirectory, int nShowCmd);

        /// <summary>Off Windows the stand-in shows nothing: the file counts as opened (an answer above 32).</summary>
        public static __Ptr ShellExecute(__Ptr hWnd, __Psz lpOperation, __Psz lpFile, __Psz lpParameters, __Psz lpDirectory, int nShowCmd)
            => OperatingSystem.IsWindows() ? _ShellExecute(hWnd, lpOperation, lpFile, lpParameters, lpDirectory, nShowCmd) : (__Ptr)new IntPtr(33);
        [DllImport("kernel32.dll", EntryPoint = "SetFileAttributesA")] private static extern bool _SetFileAttributes(__Psz lpFileName, uint dwFileAttributes);

        /// <summary>Off Windows the attributes go to the file through .NET (read-only as its permissions); false when it is not there.</summary>
        public static bool SetFileAttributes(__Psz lpFileName, uint dwFileAttributes)
        {
            if (OperatingSystem.IsWindows())
                return _SetFileAttributes(lpFileName, dwFileAttributes);
            if (!System.IO.File.Exists(lpFileName.ToString()))
                return false;
            System.IO.File.SetAttributes(lpFileName.ToString(), (System.IO.FileAttributes)dwFileAttributes);
            return true;
        }
        [DllImport("kernel32.dll", EntryPoint = "DeleteFileA")] public static extern bool DeleteFile(__Psz lpFileName);

        // The menu functions: a handle of the stand-in's own menus (VO.Menu, which Windows does not know)
        // is answered from that menu's items; any other handle goes to Windows.
        public static int GetMenuItemCount(__Ptr hMenu) => VO.Menu.FromHandle(hMenu) is VO.Menu m ? m.ItemCount : _GetMenuItemCount(hMenu);

        public static int GetMenuString(__Ptr hMenu, uint uIDItem, __Psz lpString, int cchMax, uint flags)
        {
            if (!(VO.Menu.FromHandle(hMenu) is VO.Menu m))
                return _GetMenuString(hMenu, uIDItem, lpString, cchMax, flags);
            byte[] text = System.Text.Encoding.Default.GetBytes(m.ItemAt(uIDItem, (flags & MF_BYPOSITION) != 0)?.Text ?? "");
            int n = Math.Max(0, Math.Min(text.Length, cchMax - 1));
            if (!lpString.IsEmpty && cchMax > 0)
            {
                Marshal.Copy(text, 0, lpString.Address, n);
                Marshal.WriteByte(lpString.Address, n, 0);
            }
            return n;
        }

        public static bool EnableMenuItem(__Ptr hMenu, uint uIDEnableItem, uint uEnable)
        {
            if (!(VO.Menu.FromHandle(hMenu) is VO.Menu m))
                return _EnableMenuItem(hMenu, uIDEnableItem, uEnable);
            var item = m.ItemAt(uIDEnableItem, (uEnable & MF_BYPOSITION) != 0);
            if (item != null)
                item.Enabled = (uEnable & (MF_GRAYED | MF_DISABLED)) == 0;
            return item != null;
        }

        public static bool DeleteMenu(__Ptr hMenu, uint uPosition, uint uFlags)
        {
            if (!(VO.Menu.FromHandle(hMenu) is VO.Menu m))
                return _DeleteMenu(hMenu, uPosition, uFlags);
            return m.RemoveItemAt(uPosition, (uFlags & MF_BYPOSITION) != 0);
        }

        public static bool SetMenuDefaultItem(__Ptr hMenu, uint uItem, uint fByPos)
        {
            if (!(VO.Menu.FromHandle(hMenu) is VO.Menu m))
                return _SetMenuDefaultItem(hMenu, uItem, fByPos);
            var item = m.ItemAt(uItem, fByPos != 0);
            foreach (var i in m.Items)
                i.Default = i == item;
            return item != null;
        }

        public static bool GetMenuItemInfo(__Ptr hMenu, uint item, bool byPosition, VO._winMENUITEMINFO* lpmii)
        {
            if (!(VO.Menu.FromHandle(hMenu) is VO.Menu m))
                return _GetMenuItemInfo(hMenu, item, byPosition, lpmii);
            var i = m.ItemAt(item, byPosition);
            if (i == null)
                return false;
            lpmii->fState = (i.Enabled ? 0u : MFS_GRAYED) | (i.Checked ? MFS_CHECKED : 0u) | (i.Default ? MFS_DEFAULT : 0u);
            lpmii->wID = (uint)i.ID;
            return true;
        }

        public static bool SetMenuItemInfo(__Ptr hMenu, uint item, bool byPosition, VO._winMENUITEMINFO* lpmii)
        {
            if (!(VO.Menu.FromHandle(hMenu) is VO.Menu m))
                return _SetMenuItemInfo(hMenu, item, byPosition, lpmii);
            var i = m.ItemAt(item, byPosition);
            if (i == null)
                return false;
            if ((lpmii->fMask & MIIM_STATE) != 0)
            {
                i.Enabled = (lpmii->fState & MFS_GRAYED) == 0;
                i.Checked = (lpmii->fState & MFS_CHECKED) != 0;
                i.Default = (lpmii->fState & MFS_DEFAULT) != 0;
            }
            return true;
        }

        public static int TabCtrl_GetCurSel(__Ptr hWnd) => SendMessage(hWnd, TCM_GETCURSEL, 0, 0);
        public static bool TabCtrl_SetItem(__Ptr hWnd, int index, VO._winTC_ITEM* item) => SendMessage(hWnd, TCM_SETITEMA, (uint)index, (int)(IntPtr)item) != 0;
        public static int TabCtrl_SetItemSize(__Ptr hWnd, int width, int height) => SendMessage(hWnd, TCM_SETITEMSIZE, 0, (width & 0xFFFF) | (height << 16));
        public static int TabCtrl_HitTest(__Ptr hWnd, VO._winTC_HITTESTINFO* info) => SendMessage(hWnd, TCM_HITTEST, 0, (int)(IntPtr)info);
        public static bool ListView_SetColumnWidth(__Ptr hWnd, int column, int width) => SendMessage(hWnd, LVM_SETCOLUMNWIDTH, (uint)column, width & 0xFFFF) != 0;
    }
}

namespace VO
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winPOINT
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winTC_ITEM
    {
        public uint mask;
        public uint dwState;
        public uint dwStateMask;
        public __Psz pszText;
        public int cchTextMax;
        public int iImage;
        public int lParam;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winTC_HITTESTINFO
    {
        public _winPOINT pt;
        public uint flags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winMENUITEMINFO
    {
        public uint cbSize;
        public uint fMask;
        public uint fType;
        public uint fState;
        public uint wID;
        public IntPtr hSubMenu;
        public IntPtr hbmpChecked;
        public IntPtr hbmpUnchecked;
        public IntPtr dwItemData;
        public __Psz dwTypeData;
        public uint cch;
        public IntPtr hbmpItem;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winTBBUTTONINFO
    {
        public uint cbSize;
        public uint dwMask;
        public int idCommand;
        public int iImage;
        public byte fsState;
        public byte fsStyle;
        public ushort cx;
        public IntPtr lParam;
        public __Psz pszText;
        public int cchText;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _winHDITEM
    {
        public uint mask;
        public int cxy;
        public __Psz pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public int fmt;
        public IntPtr lParam;
        public int iImage;
        public int iOrder;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct _WINSYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _WINsockaddr_in
    {
        public short sin_family;
        public ushort sin_port;
        public uint sin_addr;
        public ulong sin_zero;
    }
}
