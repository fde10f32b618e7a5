/*
 * Edits one or several consignation order equipment records in a modal dialog. _DrawControls
 * builds one of two layouts. For a single item it shows read-only room and article fields plus
 * editable alternative-ID and serial-number fields, kept in oGE1 and oGE2. For multiple items it
 * shows a description text instead. Both layouts then get the status, comment, follow-up,
 * responsibility and deadline controls. Load dereferences oGE1 and oGE2, which only the
 * single-item branch of _DrawControls assigns.
 */
using Frontend.Infrastructure.Preferences;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using XSharp;
using RT = XSharp.RT.Functions;

namespace galteNix
{
    public class ConsignationEquipmentDetailDialog : MultipleDBItemDetailDialog
    {
        /// <summary>
        /// The alternative-ID and serial-number controls are kept as fields so Load can disable
        /// them and replace their text when the record has no Individ.
        /// </summary>
        protected GUIElement oGE1;
        protected GUIElement oGE2;

        /// <summary>
        /// ConsignationEquipmentDetailDialog(oOwner, oProject): a modal bulk or single edit, drawn by
        /// Load or LoadMultiple, with OK and Cancel.
        /// </summary>
        public ConsignationEquipmentDetailDialog(object oOwner, Project oProject) : base(oOwner, oProject, true)
        {
            lUseLoadForDraw = true;
            lAddOkCancelButtons = true;
        }

        [XSharp.Internal.ClipperCallingConvention(new string[] { })]
        public override void _DrawControls(params __Usual[] a)
        {
            DynamicGUIDrawer oDrawer;
            ConsignationManager oCM;
            uint nHeight;
            GUIElementComboBox oGE;
            VO.BoundingBox oBBox = default;
            VO.Dimension oSize = new VO.Dimension(200, 20);
            // Filled from the "alt-id-custom" preference; when it is empty, the alternative-ID row
            // falls back to the LANG_ALT_ID label.
            string cAlternativid = "";

            oCM = (ConsignationManager)oProject.ConsignationManager;
            oDrawer = new DynamicGUIDrawer();
            // with multiple selected objects the individual controls are not shown, they are not present in every selected item
            if (!lWithCheckBoxes)
            {
                oContainer = new GUIElementDBItemContainer();
                // room and article
                cAlternativid = UserPreferenceServiceExtensions.GetPreferenceValue(oProject.AppData, "alt-id-custom");
                // Room and article are bound read-only, so only the two fields below and the
                // shared controls can change the record.
                oDrawer.Add(new __Usual[] { Language.GetLang("LANG_ROOM"), oContainer.bindOnlyRead(new GUIElementText(oSize), f._textvalue, f._roomtext) });
                oDrawer.Add(new __Usual[] { Language.GetLang("LANG_ARTICLE"), oContainer.bindOnlyRead(new GUIElementText(oSize), f._textvalue, f._articletext) });
                oGE1 = (GUIElement)__Usual.ToObject(oContainer.bind(new GUIElementText(oSize), f._textvalue, f._alternativid));
                oGE2 = (GUIElement)__Usual.ToObject(oContainer.bind(new GUIElementText(oSize), f._textvalue, f._serialno));
                oDrawer.Add(new __Usual[] { RT.Empty(cAlternativid) ? Language.GetLang("LANG_ALT_ID") : cAlternativid, oGE1 });
                oDrawer.Add(new __Usual[] { Language.GetLang("LANG_SERIAL_NO"), oGE2 });
                this.Size = new VO.Dimension(340, 400);
            }
            else
            {
                oDrawer.Add(new __Usual[] { new GUIElementFixedText(Language.GetLang("LANG_EDIT_MULTIPLE_DESC"), new VO.Dimension(280, 40)) });
                // The description is drawn first from y = canvas height - 10, and the returned box
                // is kept so the shared controls are later placed lower.
                oBBox = (VO.BoundingBox)__Usual.ToObject(this.Draw(oDrawer, new VO.Point(10, RT.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 10)));
                // A fresh drawer keeps the description from being drawn again with the shared
                // controls, and from being passed to _PostDrawControls.
                oDrawer = new DynamicGUIDrawer();
                this.Size = new VO.Dimension(350, 310);
            }

            oGE = new GUIElementComboBox(oCM.ConsignationEquipmentStatusOptions, 4, oSize, __Usual._NIL, false);
            // Uses the same first status option that Load writes into a record with an empty
            // status.
            oGE.DefaultEnableVal = oCM.ConsignationEquipmentStatusOptions[0];
            this._AddControl(oDrawer, Language.GetLang("LANG_STATUS"), oGE, f._value, f._status);
            this._AddControl(oDrawer, Language.GetLang("LANG_COMMENT"), new GUIElementMultiLine(new __Array(new __Usual[] { 200, 4 }), 2, __Usual._NIL, __Usual._NIL, this), f._currenttext, f._comment);
            this._AddControl(oDrawer, Language.GetLang("LANG_FOLLOWUP"), new GUIElementLogical(), f._value, f._followup);
            this._AddControl(oDrawer, Language.GetLang("LANG_RESPONSIBILITY"), new GUIElementText(oSize), f._currenttext, f._followupby);
            this._AddControl(oDrawer, Language.GetLang("LANG_DEADLINE"), new GUIElementDateTimePicker(__Usual._NIL, __Usual._NIL, __Usual._NIL, oSize), f._value, f._followupdeadline);
            // oBBox is non-empty only in the multiple-edit branch, so the shared controls start 40
            // lower there; with a canvas height of 300 they start at y 250 instead of 290.
            if (!RT.Empty(oBBox))
            {
                nHeight = (uint)(RT.IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 40);
            }
            else
            {
                nHeight = (uint)RT.IVarGet(__Usual.ToObject(this.CanvasArea), "Height");
            }
            oBBox = (VO.BoundingBox)__Usual.ToObject(this.Draw(oDrawer, new VO.Point(10, nHeight - 10u)));
            this._PostDrawControls(oDrawer.GUIElements);
        }

        public override bool Load(DBRecord oItem, bool lForceReload)
        {
            bool lOrderChangedByMe = false;
            // An empty record is rejected before the cast to ConsignationOrderEquipment.
            if (RT.Empty(oItem))
            {
                return false;
            }
            ConsignationOrderEquipment oPEQ = (ConsignationOrderEquipment)oItem;
            if (RT.Empty(oPEQ.Status))
            {
                ConsignationManager oCM = (ConsignationManager)oProject.ConsignationManager;
                // a missing status gets the first status option, so the item is always valid on update or insert
                oPEQ.Status = (string)oCM.ConsignationEquipmentStatusOptions[0];
                lOrderChangedByMe = true;
            }

            // The Individ check below runs after base.Load, so the disabled state and placeholder
            // text are written last.
            bool lRetVal = base.Load(oItem, lForceReload);
            if (RT.Empty(oPEQ.Individ))
            {
                oGE1.Control.Disable();
                oGE2.Control.Disable();
                oGE1.Control.TextValue = Language.GetLang("LANG_NOT_INDIVIDUAL");
                oGE2.Control.TextValue = Language.GetLang("LANG_NOT_INDIVIDUAL");
            }
            else
            {
                oGE1.Control.Enable();
                oGE2.Control.Enable();
            }
            this.Caption = Language.GetLang("LANG_EDIT");
            if (lOrderChangedByMe)
            {
                // Set after base.Load so a status filled in above counts as a change of the
                // record.
                this.lHasChanged = true;
            }
            return lRetVal;
        }
    }
}
