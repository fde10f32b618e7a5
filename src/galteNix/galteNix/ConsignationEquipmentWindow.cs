/*
 * Lists the consignation order equipment of an order and acts on the selected rows. The
 * constructor fills the column arrays, builds the list view and attaches a ConsignationMenu. That
 * menu carries five command ids plus status menus, whose id map is handed to a
 * ConsignationStatusListManager. Open, remove, status, menu and key actions go through that
 * manager. Each time it returns true, UpdateAggregated reloads the selected item in oArticleWin
 * and gives focus back to this window. MenuInit enables commands by selection count, user rights
 * and the received and Individ state of a single selection. ChangeQuantity and ChangeRoomPlacement
 * work directly on the one selected record, through Save or an SQL UPDATE.
 */
using Frontend.Infrastructure.Preferences;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using RT = XSharp.RT.Functions;

namespace galteNix
{
    public class ConsignationEquipmentWindow : PurchaseOccurrenceInRoomWindow
    {
        /// <summary>
        /// These ids are both the ones passed to ConsignationMenu in the constructor and the ones
        /// MenuInit enables or disables.
        /// </summary>
        private const int MenuIdChangeQuantity = 3001;
        private const int MenuIdDoOpen = 3002;
        private const int MenuIdSetReceived = 3003;
        private const int MenuIdChangeRoomPlacement = 1142;
        private const int MenuIdRemoveFromConsignation = 1203;

        protected ConsignationStatusListManager oStatusManager;
        /// <summary>
        /// Read by GetOccurrenceObjectsFromItem; while it is empty, every article yields an empty
        /// occurrence array.
        /// </summary>
        public __Usual Order;

        public ConsignationEquipmentWindow(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType) : base(oOwner, oProject, oListType)
        {
            // The column arrays are filled first so they are set when the list view is built.
            this.SetColumns();
            this.BuildListView();
            // The context menu offers the items MenuInit enables, then the status menus, whose ids
            // the status manager handles.
            ConsignationMenu oMenu = new ConsignationMenu(new __Array(new __Usual[] { MenuIdDoOpen, MenuIdSetReceived, MenuIdChangeQuantity, MenuIdChangeRoomPlacement, MenuIdRemoveFromConsignation }), oProject, 7, 1);
            oMenu.AddStatusMenus();
            oStatusManager = new ConsignationStatusListManager(oProject, new __Usual(this), new __Usual(oMenu.StatusMenuIdMap));
            this.oListView.ContextMenu = new __Usual(oMenu);
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void ChangeQuantity(params __Usual[] a)
        {
            ConsignationOrderEquipment oOE = (ConsignationOrderEquipment)this.GetSelectedDBRecord();

            // Only received records can change quantity; MenuInit further limits the menu item to
            // a single non-individual record, but this check alone guards a direct call.
            if (RT.Empty(oOE) || !oOE.Received)
            {
                return;
            }

            DynamicGUIDialog oQuantityDlg = new DynamicGUIDialog(this, 1, Language.GetLang("LANG_CHANGE_CONSIGNATION_QUANTITY"),
                new __Array(new __Usual[] { Language.GetLang("LANG_QUANTITY_RECEIVED") }),
                new __Array(new __Usual[] { "N" }),
                new __Array(new __Usual[] { oOE.Quantity }),
                true, __Usual._NIL,
                new __Array(new __Usual[] { new __Array(new __Usual[] { 7, 0 }) }));
            oQuantityDlg.Show(3);
            // A result of 1 means the dialog was confirmed; the new quantity is saved and only
            // that row of the list is updated.
            if (oQuantityDlg.Result == 1)
            {
                oOE.Quantity = (int)oQuantityDlg.Values[0];
                oOE.Save();
                this._UpdateItem(oOE, f._update);
            }
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void ChangeRoomPlacement(params __Usual[] a)
        {
            string cRoomTableToModify = "";
            Room oSelectedRoom;
            ConsignationOrderEquipment oConsOccurrence = (ConsignationOrderEquipment)this.GetSelectedDBRecord();
            if (RT.Empty(oConsOccurrence))
            {
                return;
            }
            // moving an individual occurrence has to be confirmed
            if (!RT.Empty(oConsOccurrence.Individ) && !Library_XSharp.Functions.YesNoBox(Language.GetLang("LANG_WARNING"), Language.GetLang("LANG_PLACEMENT_INDIVIDUAL"), this))
            {
                return;
            }
            Library_XSharp.Functions.DebugOutput();
            // The room dialog is owned by this window's owner, not by this window.
            RoomChooseDialog oRoomDlg = new RoomChooseDialog((VO.Window)__Usual.ToObject(this.Owner), oProject, false);
            oRoomDlg.Caption = Language.GetLang("LANG_CHOOSE_ROOM_FOR_NEW_PLACEMENT");
            // The normal cursor is shown during the modal room dialog and the wait cursor after
            // it. The final call resets it on every path past the individual confirmation; the
            // earlier returns leave the cursor untouched.
            Library_XSharp.Functions.ShowNormalCursor();
            oRoomDlg.Show(3);
            Library_XSharp.Functions.ShowWaitCursor();
            if (oRoomDlg.Result == 1)
            {
                oSelectedRoom = (Room)oRoomDlg.ChoosenItem;
                if (!RT.Empty(oSelectedRoom) && Library_XSharp.Functions.YesNoBox("", Language.GetLang("LANG_CONFIRM_MOVE_ROOM_OCCURRENCE") + oSelectedRoom.RoomFunctionNumber + "\r\n\r\n" + Language.GetLang("LANG_CONFIRM_CONTINUE"), this))
                {
                    // update the proper order
                    if (RT.IsInstanceOfUsual(oConsOccurrence.Order, f._additionorder))
                    {
                        cRoomTableToModify = "addition_order_occurrence";
                    }
                    else
                    {
                        cRoomTableToModify = "order_occurrence";
                    }
                    // The room is changed directly in the database rather than through the record,
                    // so the whole list is refreshed instead of updating one row.
                    new SQLQuery("UPDATE " + cRoomTableToModify + " SET room_id=? WHERE occurrence_id=?", new __Array(new __Usual[] { oSelectedRoom.ID, oConsOccurrence.OccurrenceId }), false).Close();
                    this.Refresh();
                }
            }
            Library_XSharp.Functions.ShowNormalCursor();
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public override void Delete(params __Usual[] a)
        {
            // Deleting from this list removes the items from consignation through the status
            // manager.
            this.RemoveFromConsignation();
        }

        public virtual void DoOpenMenuCommand()
        {
            if (oStatusManager.Open(false))
            {
                this.UpdateAggregated();
            }
        }

        public override void DoOpen(DBRecord oItem)
        {
            // The passed record is ignored; the status manager works on the list's current
            // selection.
            this.DoOpenMenuCommand();
        }

        public override __Array GetOccurrenceObjectsFromItem(DBItem oItem)
        {
            // Only OfferedArticle items have consignation occurrences; anything else, or a missing
            // Order, gives an empty array.
            if (!RT.IsInstanceOf(oItem, f._offeredarticle))
            {
                return new __Array(new __Usual[0]);
            }
            OfferedArticle oArticle = (OfferedArticle)oItem;
            if (!RT.Empty(this.Order))
            {
                return oArticle.GetConsignationOrderEquipment((Torvoza.Galtenix.Classes.Order)__Usual.ToObject(this.Order));
            }
            return new __Array(new __Usual[0]);
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oMCE" })]
        public override __Usual MenuCommand(params __Usual[] a)
        {
            __Usual oMCE = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
            // The base class handles its commands first; the status manager then reacts to its
            // status menu ids and reports whether anything changed.
            base.MenuCommand(oMCE);
            if (oStatusManager.MenuCommand((VO.MenuCommandEvent)__Usual.ToObject(oMCE)))
            {
                this.UpdateAggregated();
            }
            return __Usual._NIL;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
        public override __Usual MenuInit(params __Usual[] a)
        {
            __Usual oEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;
            if (RT.Empty(oEvent) || !RT.IsInstanceOfUsual(RT.IVarGet(__Usual.ToObject(oEvent), "Menu"), f.__menu))
            {
                return __Usual._NIL;
            }
            _Menu oMenu = (_Menu)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oEvent), "Menu"));
            uint nSelected = RT.ALen(this.GetSelectedDBRecords());
            if (nSelected > 0u)
            {
                // Open and remove need ReadWrite consignation rights, while set-received is
                // enabled for any non-empty selection regardless of rights.
                if (oProject.User.ConsignationRights == Domain.PermissionLevel.ReadWrite)
                {
                    oMenu.EnableItem(MenuIdDoOpen);
                    oMenu.EnableItem(MenuIdRemoveFromConsignation);
                }
                else
                {
                    oMenu.DisableItem(MenuIdDoOpen);
                    oMenu.DisableItem(MenuIdRemoveFromConsignation);
                }
                oMenu.EnableItem(MenuIdSetReceived);
            }
            else
            {
                // nothing is selected
                oMenu.DisableItem(MenuIdDoOpen);
                oMenu.DisableItem(MenuIdSetReceived);
                oMenu.DisableItem(MenuIdRemoveFromConsignation);
            }
            // when there is only one item selected
            if (nSelected == 1u)
            {
                ConsignationOrderEquipment oMyOE = (ConsignationOrderEquipment)this.GetSelectedDBRecord();
                // Quantity can be changed only on a received item without an Individ.
                if (oMyOE.Received && RT.Empty(oMyOE.Individ))
                {
                    oMenu.EnableItem(MenuIdChangeQuantity);
                }
                else
                {
                    oMenu.DisableItem(MenuIdChangeQuantity);
                }
                oMenu.EnableItem(MenuIdChangeRoomPlacement);
            }
            else
            {
                // Remove is also disabled here, so it is available only with exactly one row
                // selected and ReadWrite rights. For example, two selected rows with ReadWrite
                // rights first enable it and then disable it here.
                oMenu.DisableItem(MenuIdChangeQuantity);
                oMenu.DisableItem(MenuIdChangeRoomPlacement);
                oMenu.DisableItem(MenuIdRemoveFromConsignation);
            }
            return __Usual._NIL;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { "oControl", "wKeyCode" })]
        public override void OnKey(params __Usual[] a)
        {
            int nArgs = a != null ? a.Length : 0;
            __Usual oControl = nArgs >= 1 ? a[0] : __Usual._NIL;
            __Usual wKeyCode = nArgs >= 2 ? a[1] : __Usual._NIL;
            base.OnKey(oControl, wKeyCode);
            // After the base handling, keys are passed to the status manager, and the totals are
            // refreshed when it reports a change.
            if (oStatusManager.OnKey(wKeyCode))
            {
                this.UpdateAggregated();
            }
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void PrintLabel(params __Usual[] a)
        {
            __Array aRecords = this.GetSelectedDBRecords();
            if (RT.ALen(aRecords) == 0u)
            {
                return;
            }
            // The print request is sent by name to the consignation manager with the selected
            // records and this window.
            RT.__InternalSend(oProject.ConsignationManager, "printLabels", new __Usual[] { aRecords, this });
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void RemoveFromConsignation(params __Usual[] a)
        {
            if (oStatusManager.RemoveFromConsignation())
            {
                this.UpdateAggregated();
            }
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public virtual void SetColumns(params __Usual[] a)
        {
            string sAlternativeIdLabel = "";
            // Four room columns read a property of the record's room; the others are record
            // fields. The 15 entries line up by position with the names, widths and types below.
            aListViewColumFields = new __Array(new __Usual[] {
                new __Array(new __Usual[] { 2, f._room, "RoomFunctionNumber" }),
                new __Array(new __Usual[] { 2, f._room, "ArcitectNumber" }),
                new __Array(new __Usual[] { 2, f._room, "UserRoomNumber" }),
                new __Array(new __Usual[] { 2, f._room, "FullName" }),
                "AlternativID",
                "SerialNo",
                "IndividNo",
                "BarCode",
                "OrderedQuantity",
                "Quantity",
                "Status",
                "Comment",
                "FollowUpText",
                "FollowupBy",
                "FollowupDeadline"
            });
            sAlternativeIdLabel = UserPreferenceServiceExtensions.GetPreferenceValue(oProject.AppData, "alt-id-custom");
            // Only the first eight labels get a trailing colon; the alternative-ID label uses the
            // "alt-id-custom" preference when it is set.
            aListViewColumNames = new __Array(new __Usual[] {
                Language.GetLang("LANG_ROOM_FUNC_NO") + ":",
                Language.GetLang("LANG_ACTUAL_ROOMNUMBER") + ":",
                Language.GetLang("LANG_USERROOMNO") + ":",
                Language.GetLang("LANG_NAME") + ":",
                (!RT.Empty(sAlternativeIdLabel) ? sAlternativeIdLabel : Language.GetLang("LANG_ALT_ID")) + ":",
                Language.GetLang("LANG_SERIAL_NO") + ":",
                Language.GetLang("LANG_INDIVID_NO") + ":",
                Language.GetLang("LANG_BARCODE") + ":",
                Language.GetLang("LANG_ORDERED_QUANTITY"),
                Language.GetLang("LANG_QUANTITY_RECEIVED"),
                Language.GetLang("LANG_STATUS"),
                Language.GetLang("LANG_COMMENT"),
                Language.GetLang("LANG_FOLLOWUP"),
                Language.GetLang("LANG_RESPONSIBILITY"),
                Language.GetLang("LANG_DEADLINE")
            });
            aListViewColumWidth = new __Array(new __Usual[] { 10, 8, 8, 15, 10, 7, 7, 7, 7, 7, 10, 10, 7, 7, 8 });
            // Only the ordered and received quantity columns, the ninth and tenth, are typed "I".
            aListViewColumType = new __Array(new __Usual[] { "", "", "", "", "", "", "", "", "I", "I", "", "", "", "", "" });
        }

        public virtual void SetStatus(string cStatus)
        {
            // The status manager applies the status, and the article window is refreshed only when
            // it reports success.
            if (oStatusManager.SetStatus(cStatus))
            {
                this.UpdateAggregated();
            }
        }

        // sets the focus in the proper window
        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public override void UpdateAggregated(params __Usual[] a)
        {
            // Without an article window nothing is reloaded and focus stays where it is.
            if (!RT.Empty(oArticleWin))
            {
                oArticleWin.ReloadSelectedItem();    // updates the listview in order window
                this.SetFocus();
            }
        }
    }
}
