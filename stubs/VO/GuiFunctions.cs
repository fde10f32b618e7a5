// Stand-in for the VO GUI library's functions and defines (VOGUIClasses.Functions): ApplicationExec,
// GetFocusedObject, the library's start-up procedures, and the GUI constants (box replies, button kinds,
// owner alignment, pointer and view kinds); the thread's queue of messages posted to the stand-in's windows.
using System;
using XSharp;

namespace VOGUIClasses
{
    public static partial class Functions
    {
        // TextBox buttons and replies
        public const uint BUTTONOKAY = 0x0;
        public const uint BUTTONOKAYCANCEL = 0x1;
        public const uint BUTTONABORTRETRYIGNORE = 0x2;
        public const uint BUTTONYESNOCANCEL = 0x3;
        public const uint BUTTONYESNO = 0x4;
        public const uint BUTTONRETRYCANCEL = 0x5;
        public const uint BOXICONHAND = 0x10;
        public const uint BOXICONQUESTIONMARK = 0x20;
        public const uint BOXICONEXCLAMATION = 0x30;
        public const uint BOXICONASTERISK = 0x40;
        public const int BOXREPLYOKAY = 1;
        public const int BOXREPLYCANCEL = 2;
        public const int BOXREPLYABORT = 3;
        public const int BOXREPLYRETRY = 4;
        public const int BOXREPLYIGNORE = 5;
        public const int BOXREPLYYES = 6;
        public const int BOXREPLYNO = 7;

        // owner alignment
        public const int OA_NO = 0;
        public const int OA_NOT_ALIGNED = 0;
        public const int OA_TOP = 1;
        public const int OA_LEFT = 2;
        public const int OA_BOTTOM = 3;
        public const int OA_RIGHT = 4;
        public const int OA_WIDTH = 5;
        public const int OA_HEIGHT = 6;
        public const int OA_TOP_RIGHT = 7;
        public const int OA_BOTTOM_RIGHT = 8;
        public const int OA_ALIGN_HEIGHT_WIDTH = 9;

        // pointers
        public const int POINTERARROW = 1;
        public const int POINTERIBEAM = 2;
        public const int POINTERHOURGLASS = 3;
        public const int POINTERCROSSHAIRS = 4;

        // show modes
        public const int SHOWZOOMED = 3;
        public const int SHOWICONIZED = 6;
        public const int SHOWNORMAL = 1;
        public const int SHOWCENTERED = 3;
        public const int SHOWINACTIVE = 4;

        // ApplicationExec modes
        public const int EXECNORMAL = 0;
        public const int EXECWHILEEVENT = 1;

        private static object _focused;

        /// <summary>Runs the message loop (EXECWHILEEVENT: until no message is left): hands on the posted messages. No screen: nothing waits.</summary>
        public static void ApplicationExec(params __Usual[] args)
        {
            DispatchPosted();
        }

        // The messages posted to the stand-in's windows, per thread as Windows keeps them, and how deep the
        // thread is in events the stand-in raises.
        [ThreadStatic] private static System.Collections.Generic.Queue<VO.Event> _posted;
        [ThreadStatic] private static int _eventDepth;

        /// <summary>
        /// PostMessage to a stand-in window's handle: the message waits in the thread's queue until the
        /// event the stand-in is raising returns (or ApplicationExec runs), then goes to the window's
        /// Dispatch, as VO's message loop hands it on. False when no stand-in window has the handle.
        /// </summary>
        internal static bool Post(IntPtr handle, uint message, uint wParam, int lParam)
        {
            if (!(__WCGetControlByHandle(handle) is VO.Window oWindow))
                return false;
            (_posted ??= new System.Collections.Generic.Queue<VO.Event>()).Enqueue(new VO.Event(handle, message, wParam, lParam, oWindow));
            return true;
        }

        /// <summary>Raises an event on the window's code; when the outermost one returns, the posted messages are dispatched.</summary>
        internal static void RaiseEvent(Action raise)
        {
            _eventDepth++;
            try
            {
                raise();
            }
            finally
            {
                _eventDepth--;
            }
            if (_eventDepth == 0)
                DispatchPosted();
        }

        private static void DispatchPosted()
        {
            while (_posted != null && _posted.Count > 0)
            {
                VO.Event oEvent = _posted.Dequeue();
                if (!oEvent.Window.Destroyed)
                    oEvent.Window.Dispatch(oEvent);
            }
        }

        /// <summary>The window or control that was last given the focus through the VO classes.</summary>
        public static object GetFocusedObject() => _focused;

        internal static void SetFocused(object o) => _focused = o;

        public static bool __DBCSEnabled() => false;

        private static readonly System.Collections.Generic.Dictionary<IntPtr, WeakReference<object>> Handles = new System.Collections.Generic.Dictionary<IntPtr, WeakReference<object>>();

        internal static void RegisterHandle(IntPtr handle, object owner)
        {
            lock (Handles)
                Handles[handle] = new WeakReference<object>(owner);
        }

        /// <summary>The VO control (or window) that has the handle.</summary>
        public static object __WCGetControlByHandle(object handle)
        {
            object h = handle is __Usual u ? __Usual.ToObject(u) : handle;
            IntPtr p = h is IntPtr ip ? ip : h is __Ptr pp ? pp.Value : h == null ? IntPtr.Zero : (IntPtr)(long)new __Usual(h);
            lock (Handles)
                return Handles.TryGetValue(p, out WeakReference<object> w) && w.TryGetTarget(out object o) ? o : null;
        }

        public static void __InitFunctionPointer()
        {
        }

        public static void __WCRegisterCustomControl()
        {
        }

        /// <summary>Start-up procedure of the GUI library: no object has the focus yet.</summary>
        public static void pr() => _focused = null;

        /// <summary>Start-up procedure of the GUI library: registers the custom control class.</summary>
        public static void ps() => __WCRegisterCustomControl();
    }
}
