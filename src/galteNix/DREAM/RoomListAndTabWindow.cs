using XSharp;
using XSharp.Internal;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Services;
using VO;
using Library_XSharp;

namespace DREAM
{
    /// <summary>
    /// A Rooml list or tab window that reacts to changes of the current room core: When set to the window, a ShowRoomsWithCore() method is called to show the rooms with the new room core.
    /// </summary>
    public abstract class RoomListAndTabWindow : AbstractDBRecordListWindow
    {
        private static readonly __Symbol symSave = new __Symbol("save");
        private static readonly __Symbol symUpdate = new __Symbol("update");

        protected RoomListAndTabWindow()
        {
        }

        /// <summary>RoomListAndTabWindow(oOwner, oProject): the list of the project's rooms.</summary>
        protected RoomListAndTabWindow(object oOwner, Project oProject)
            : base(oOwner, oProject)
        {
        }

        [ClipperCallingConvention(new string[] { "sEvent", "uExtra" })]
        public virtual __Usual Notify(params __Usual[] args)
        {
            // Missing arguments fall back to NIL, so a call with no extra value never reaches the
            // update.
            int nArgs = args != null ? args.Length : 0;
            __Usual sEvent = nArgs >= 1 ? args[0] : __Usual._NIL;
            __Usual uExtra = nArgs >= 2 ? args[1] : __Usual._NIL;
            // Only a save event that carries a non-empty object refreshes the list; the object is
            // cast to DBRecord, so any other object type would fail the cast.
            if ((__Symbol)sEvent == symSave && !XSharp.RT.Functions.Empty(uExtra) && XSharp.RT.Functions.IsObject(uExtra)) // Note: Event not sent
            {
                this._UpdateItem((DBRecord)__Usual.ToObject(uExtra), symUpdate);
            }
            return __Usual._NIL;
        }

        [ClipperCallingConvention(new string[] { "oEvent" })]
        public override __Usual QueryClose(params __Usual[] args)
        {
            __Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
            // Closing never vetoes on its own here; the result is whatever the base class decides.
            bool lclose = true;
            return (bool)base.QueryClose(new __Usual[] { oEvent }) && lclose;
        }

        protected DBRecord oLastChangedItem;
        protected bool lShowRoomCore;
    }
}
