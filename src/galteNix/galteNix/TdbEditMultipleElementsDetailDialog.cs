/*
 * Provides a bulk-edit dialog that applies the same field values to many selected components and
 * systems at once. _DrawControls lays out two columns of fields, most with a checkbox, and binds
 * them to a single dummy component. The Choose and ClearChoose methods run choosers against that
 * dummy and cache the chosen type, room, manufacturer and supplier in fields. Save copies the
 * cached values only into editable items whose checkbox is ticked, calls the base save, and then
 * notifies the view window of each item it kept. LoadMultiple resets the dummy, the cached values
 * and all checkboxes when no items are given.
 */
using System;
using XSharp;
using XSharp.Internal;
using VO;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Infrastructure.DynGUI;
using Language = Languages.Language;

namespace galteNix
{
    public class TdbEditMultipleElementsDetailDialog : MultipleDBItemDetailDialog
    {
        /// <summary>
        /// Runs the type, room, manufacturer, supplier and standard-component choosers against
        /// oDummyComp and the container.
        /// </summary>
        protected TdbComponentChooseManager oChooseManager;
        protected TdbViewWindow oTdbViewWindow;
        protected GUIElementCollection oElemCollection;
        /// <summary>
        /// Holds whatever the choosers pick; the bound controls show its properties, and Save reads
        /// the cached fields copied from it.
        /// </summary>
        protected Torvoza.Galtenix.Classes.TdbComponent oDummyComp;
        protected GUIElement oGEType;
        protected GUIElementButton oGERoom;
        protected GUIElementLogical oGETypeLogic;
        protected Room oRoom;
        /// <summary>
        /// The supplier and manufacturer id/name pairs are copied from oDummyComp after each choose
        /// or clear, and Save writes them into the items.
        /// </summary>
        protected int nSupplierId;
        protected int nManufacturerId;
        protected string cSupplierName;
        protected string cManufacturerName;
        protected GUIElementLogical oGERoomLogic;
        protected GUIElementLogical oGEProductNameLogic;
        protected GUIElementLogical oGEAlternativeNumberLogic;
        protected GUIElementLogical oGESupplierLogic;
        protected GUIElementLogical oGEManufacturerLogic;
        /// <summary>
        /// Type record returned by ChooseType; empty means no type was chosen, and Save rejects
        /// that while the type checkbox is ticked.
        /// </summary>
        protected TdbComponentClassificationRecord oTFMRec;

        /// <summary>
        /// TdbEditMultipleElementsDetailDialog(oOwner, oProject, oTdbViewWindow): the bulk edit page
        /// of the Midafen window, which is told (Notify) of each saved item; choosers write into a
        /// dummy component.
        /// </summary>
        public TdbEditMultipleElementsDetailDialog(object oOwner, Torvoza.Galtenix.Classes.Project oProject, TdbViewWindow oTdbViewWindow) : base(oOwner, oProject)
        {
            // lWithCheckBoxes must be set before _DrawControls runs, because _DrawControls forces
            // it to true if it is false.
            this.oTdbViewWindow = oTdbViewWindow;
            this.lWithCheckBoxes = true;
            this.oDummyComp = new Torvoza.Galtenix.Classes.TdbComponent(0, oProject);
            this.oContainer = new GUIElementDBItemContainer();
            // The choose manager is given the container built on the line above, so the container
            // must exist first.
            this.oChooseManager = new TdbComponentChooseManager(new __Usual(this), new __Usual(oProject), new __Usual(this.oContainer));
            this._DrawControls();
        }

        public virtual XSharp.__Array _EditableComps
        {
            get
            {
                // Returns only items that are TdbComponent instances with Editable set; systems
                // and other item types are skipped. An empty array results when none qualify.
                var aRetVal = new __Array();
                for (var i = 1; i <= XSharp.RT.Functions.ALen(aItems); i++)
                {
                    if (XSharp.RT.Functions.IsInstanceOfUsual(aItems[i - 1], f._tdbcomponent))
                    {
                        TdbComponent oComp = (TdbComponent)__Usual.ToObject(aItems[i - 1]);
                        if (oComp.Editable)
                        {
                            aRetVal.Add(oComp);
                        }
                    }
                }
                return aRetVal;
            }
        }

        [ClipperCallingConvention(new string[] { })]
        public override void _DrawControls(params __Usual[] p)
        {
            DynamicGUIDrawer oDrawer;
            BoundingBox oBB;
            GUIElement oPrevElem;
            __Array aGuiElems;
            // These flags are inverted from the manager's settings: a control is drawn only when
            // the matching DisableResponsibility or DisableTypeUnique setting is not true.
            bool lDisableResponsibility = true;
            bool lDisableTypeUnique = true;
            bool lEnableDV = false;
            TdbManager oTdbManager = (TdbManager)oProject.TdbManager;
            if (oTdbManager.DisableResponsibility == true)
            {
                lDisableResponsibility = false;
            }

            if (oTdbManager.DisableTypeUnique == true)
            {
                lDisableTypeUnique = false;
            }

            if (oTdbManager.EnableDV == true)
            {
                lEnableDV = true;
            }

            // The checkbox columns below are required, so drawing without them is logged and then
            // corrected instead of failing.
            if (!lWithCheckBoxes)
            {
                Library_XSharp.Functions.DebugOutput("ERROR - should this ever happend?!!, drawing multiple without checkboxes");
                lWithCheckBoxes = true;
            }

            DrawerProperties oDrawerProps = new DrawerProperties();
            // Each column gets half of the canvas width minus 30; for example a canvas 830 wide
            // gives groups 400 wide.
            oDrawerProps.GroupWidth = (int)((XSharp.RT.Functions.IVarGet(__Usual.ToObject(CanvasArea), "Width") - 30) / 2);
            oDrawerProps.DefaultOwnerAlignment = 0;
            oDrawerProps.GroupWidthLastControlOwnerAlignment = 1179648;
            oDrawer = new DynamicGUIDrawer(oDrawerProps);

            //Location code
            this._AddControl(oDrawer, Language.GetLang("LANG_LOCATION_CODE"), new GUIElementComboBox(oTdbManager.Locations,5), f._value, f._location);

            //Name
            this._AddControl(oDrawer, Language.GetLang("LANG_NAME"), new GUIElementText(), f._textvalue, f._name);

            //Type
            this.oGEType = new GUIElementButton("ChooseType", 2);
            oGETypeLogic = new GUIElementLogical();
            // The type row pairs a checkbox with the ChooseType button; the button is bound to the
            // dummy's classification id.
            oDrawer.Add(Language.GetLang("LANG_TFM_TYPE"), new __Array(oGETypeLogic, oGEType));
            oContainer.bind(oGEType, f._textvalue, f._classificationid);

            //Room
            this.oGERoom = new GUIElementButton("ChooseRoom", 1);
            oGERoomLogic = new GUIElementLogical();
            oDrawer.Add(Language.GetLang("LANG_ROOM"), new __Array(oGERoomLogic, oGERoom));
            oContainer.bind(oGERoom, f._textvalue, f._roomfuncnoandarchitectno);
            // The room name is read-only and is filled through the same container as the room
            // button.
            this._AddReadOnlyControl(oDrawer, Language.GetLang("LANG_ROOMNAME"), new GUIElementText(), f._textvalue, f._roomname);

            if (lDisableResponsibility == true)
            {
                //Responsibility
                this._AddControl(oDrawer, Language.GetLang("LANG_RESPONSIBILITY"), new GUIElementComboBox(oProject.ArticleResponsibility, 5), f._value, f._responsibility);
            }

            //Contract
            this._AddControl(oDrawer, Language.GetLang("LANG_CONTRACT"), new GUIElementComboBox(oTdbManager.Contracts, 4), f._value, f._contractno);

            //Status
            this._AddControl(oDrawer, Language.GetLang("LANG_STATUS"), new GUIElementComboBox(oTdbManager.ElementStatusOptions, 5), f._value, f._status);

            // The first column is drawn from x 10 at the top of the canvas, and its bounding box
            // places the second column.
            oBB = (BoundingBox)__Usual.ToObject(Draw(oDrawer, new VO.Point(10, XSharp.RT.Functions.IVarGet(__Usual.ToObject(CanvasArea), "Height") - 10)));
            aGuiElems = oDrawer.GUIElements;
            oDrawerProps.DefaultOwnerAlignment = 18;
            oDrawerProps.GroupWidthLastControlOwnerAlignment = 1179666;
            oDrawer = new DynamicGUIDrawer(oDrawerProps);

            //Type unique
            GUIElementLogical oLogic = null;
            // The type-unique checkbox exists only in this case, so oLogic stays null otherwise
            // and the child links at the end depend on the same flag.
            if (lDisableTypeUnique == true)
            {
                oLogic = new GUIElementLogical();
                this._AddControl(oDrawer, Language.GetLang("LANG_TYPE_UNIQUE"), oLogic, f._value, f._istypeunique);
            }

            //Count

            var oLogicCount = new GUIElementLogical();
            var oLogicFixedText = new GUIElementLogical();
            GUIElement oCountElem = new GUIElementNumeric(6, 0);
            GUIElement oCountUnitElem = new GUIElementText();

            // Count and unit share one row: a checkbox, the numeric count, a second checkbox, a
            // fixed label and the unit text.
            oDrawer.Add("   " + Language.GetLang("LANG_COUNT"), new __Array(oLogicCount, oCountElem, oLogicFixedText, new GUIElementFixedText(Language.GetLang("LANG_UNIT")), oCountUnitElem));
            
            //Count unit
            _AddOnlyToBindings(oLogicCount, oCountElem, f._value, f._quantity);
            _AddOnlyToBindings(oLogicFixedText, oCountUnitElem, f._value, f._quantityunit);

            //Location description
            oPrevElem = new GUIElementMultiLine(new __Array(150, 1), 2);
            this._AddControl(oDrawer, Language.GetLang("LANG_LOCATION"), oPrevElem, f._textvalue, f._locationdescription);

            //Description
            this._AddControl(oDrawer, Language.GetLang("LANG_DESCRIPTION"), new GUIElementMultiLine(new __Array(150, 2), 2), f._textvalue, f._description);

            //Standard component
            oDrawer.Add(Language.GetLang("LANG_STANDARD_COMPONENT"), new __Array(new GUIElementFixedText("", new VO.Dimension(13, 20)), oContainer.bind(new GUIElementButton("ChooseStandardComponent", 1), f._textvalue, f._standardcomponentname)));

            //Product name
            this.oGEProductNameLogic = this._AddControl2(oDrawer, Language.GetLang("LANG_PRODUCT_NAME"), new GUIElementText(), f._textvalue, f._productname);

            //Alternative number
            this.oGEAlternativeNumberLogic = this._AddControl2(oDrawer, Language.GetLang("LANG_ALTERNATIVE_TRADE_NO"), new GUIElementText(), f._textvalue, f._alternativeno);

            //Manufacturer
            this.oGEManufacturerLogic = new GUIElementLogical();
            oDrawer.Add(Language.GetLang("LANG_MANUFACTURER"), new __Array(oGEManufacturerLogic, oContainer.bind(new GUIElementButton("ChooseManufacturer",1), f._textvalue, f._manufacturername)));

            
            //Supplier
            this.oGESupplierLogic = new GUIElementLogical();
            oDrawer.Add(Language.GetLang("LANG_SUPPLIER"), new __Array(oGESupplierLogic, oContainer.bind(new GUIElementButton("ChooseSupplier",1), f._textvalue, f._suppliername)));

            // Unless the manager's EnableDV is true, the product name, alternative number,
            // manufacturer and supplier checkboxes stay read-only.
            oGEProductNameLogic.SetAlwaysReadOnly(!lEnableDV);
            oGEAlternativeNumberLogic.SetAlwaysReadOnly(!lEnableDV);
            oGEManufacturerLogic.SetAlwaysReadOnly(!lEnableDV);
            oGESupplierLogic.SetAlwaysReadOnly(!lEnableDV);

            // The second column starts 10 to the right of the first column's bounding box, at the
            // same top.
            Draw(oDrawer, new VO.Point(oBB.Right + 10, XSharp.RT.Functions.IVarGet(__Usual.ToObject(CanvasArea), "Height") - 10));
            Library_XSharp.Functions.AAppend(aGuiElems, oDrawer.GUIElements);
            // The OK/Cancel flag is cleared before _PostDrawControls receives the combined
            // elements of both columns.
            lAddOkCancelButtons = false;
            this._PostDrawControls(aGuiElems);

            // Child links are added after drawing: the unit text follows its checkbox, and when
            // the type-unique checkbox exists, the count and unit checkboxes become its children.
            oLogicFixedText.AddChild(oCountUnitElem);
            if (lDisableTypeUnique == true)
            {
                oLogic.AddChild(oLogicCount);
                oLogic.AddChild(oLogicFixedText);
            }

            // This collection is the one that SetReadOnly walks.
            this.oElemCollection = new GUIElementCollection(aGuiElems);
        }

        [ClipperCallingConvention(new string[] { "oControlEvent" })]
        public override __Usual ButtonClick(params __Usual[] _p1)
        {
            var oControlEvent = (_p1 != null && _p1.Length >= 1) ? _p1[0] : __Usual._NIL;
            // The base handler runs first; the rest only reacts to controls whose value is now
            // false, which means a checkbox that was just unticked.
            base.ButtonClick(oControlEvent);
            GUIElement oGUIElem;
            Control oControl = (Control)__Usual.ToObject(XSharp.RT.Functions.IVarGet(__Usual.ToObject(oControlEvent), "Control"));
            if (XSharp.RT.Functions.Empty(oControl))
            {
                return __Usual._NIL;
            }

            if (oControl.Value == false)
            {
                oGUIElem = this.oGUIElementCollection.GetGUIElementFromControl(oControl);
                if (!XSharp.RT.Functions.Empty(oGUIElem))
                {
                    // Unticking room, manufacturer or supplier clears that chooser, so the dummy
                    // and the cached values no longer hold a stale choice.
                    if (oGUIElem == oGERoomLogic)
                    {
                        this.ClearChooseRoom();
                    }
                    else if (oGUIElem == oGEManufacturerLogic)
                    {
                        this.ClearChooseManufacturer();
                    }
                    else if (oGUIElem == oGESupplierLogic)
                    {
                        this.ClearChooseSupplier();
                    }
                }
            }

            return __Usual._NIL;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ChooseManufacturer(params __Usual[] _p1)
        {
            // The chooser writes into the dummy; its id and name are then cached for Save.
            oChooseManager.ChooseManufacturer(oDummyComp);
            nManufacturerId = oDummyComp.ManufacturerId;
            cManufacturerName = oDummyComp.ManufacturerName;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ChooseRoom(params __Usual[] _p1)
        {
            // The container's ItemNoLoad is pointed at the dummy before the room chooser runs, the
            // same as in ChooseType and ClearChooseRoom.
            oContainer.ItemNoLoad = oDummyComp;
            oChooseManager.ChooseRoom(oDummyComp, oGERoom);
            oRoom = oDummyComp.Room;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ChooseStandardComponent(params __Usual[] _p1)
        {
            TdbStandardComponent oStandardComponent;
            bool lOldHasChanged;
            // Unlike the other choosers, the editable components are passed straight to the
            // standard-component chooser.
            var aEditableComps = this._EditableComps;
            oStandardComponent = oChooseManager.ChooseStandardComponentForItems(aEditableComps);
            if (!XSharp.RT.Functions.Empty(oStandardComponent))
            {
                // After a standard component is picked, the four checkboxes whose fields are
                // reloaded below are disabled; ClearChooseStandardComponent and LoadMultiple
                // enable them again.
                oGEAlternativeNumberLogic.Disable();
                oGEManufacturerLogic.Disable();
                oGEProductNameLogic.Disable();
                oGESupplierLogic.Disable();
                oDummyComp.StandardComponent = oStandardComponent;
                // HasChanged is saved and then restored around the reloads, so refreshing the
                // displayed properties leaves the dialog's change state as it was.
                lOldHasChanged = this.HasChanged;
                oContainer.ReLoadProperty(f._standardcomponentname);
                oContainer.ReLoadProperty(f._productname);
                oContainer.ReLoadProperty(f._alternativeno);
                oContainer.ReLoadProperty(f._manufacturername);
                oContainer.ReLoadProperty(f._suppliername);
                this.HasChanged = lOldHasChanged;
            }
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ChooseSupplier(params __Usual[] _p1)
        {
            oChooseManager.ChooseSupplier(oDummyComp);
            nSupplierId = oDummyComp.SupplierId;
            cSupplierName = oDummyComp.SupplierName;
        }


        [ClipperCallingConvention(new string[] { })]

        public virtual void ChooseType(params __Usual[] _p1)
        {
            int i;
            // The dummy takes the System of the first editable component before the type chooser
            // runs; if no component is editable, its System is left as it was.
            for (i = 1; i <= XSharp.RT.Functions.ALen(aItems); i++)
            {
                if (XSharp.RT.Functions.IsInstanceOfUsual(aItems[i - 1], f._tdbcomponent))
                {
                    TdbComponent oComp = (TdbComponent)__Usual.ToObject(aItems[i - 1]);
                    if (oComp.Editable)
                    {
                        oDummyComp.System = oComp.System;
                        break;
                    }
                }
            }

            oContainer.ItemNoLoad = oDummyComp;

            oTFMRec = oChooseManager.ChooseType(oDummyComp, false);
            if (!XSharp.RT.Functions.Empty(oTFMRec))
            {
                // A successful choice resets the type marker to optional, which undoes the
                // mandatory mark Save sets when no type was chosen.
                oGEType._MarkElement(MarkType.Optional);
            }
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ClearChooseManufacturer(params __Usual[] _p1)
        {
            oChooseManager.ClearChooseManufacturer(oDummyComp);
            nManufacturerId = oDummyComp.ManufacturerId;
            cManufacturerName = oDummyComp.ManufacturerName;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ClearChooseRoom(params __Usual[] _p1)
        {
            oContainer.ItemNoLoad = oDummyComp;
            oChooseManager.ClearChooseRoom(oDummyComp, oGERoom);
            // The cached room is set to null, so a Save with the room box still ticked writes a
            // null room.
            oRoom = null;
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ClearChooseStandardComponent(params __Usual[] _p1)
        {
            bool lOldHasChanged;
            var aEditableComps = this._EditableComps;
            // The editable components are passed to the chooser's clear, the dummy loses its
            // standard component, and the dependent fields are reloaded with the change state
            // kept.
            oChooseManager.ClearChooseStandardComponentForItems(aEditableComps);
            oDummyComp.StandardComponent = null;
            lOldHasChanged = this.HasChanged;
            oContainer.ReLoadProperty(f._standardcomponentname);
            oContainer.ReLoadProperty(f._productname);
            oContainer.ReLoadProperty(f._alternativeno);
            oContainer.ReLoadProperty(f._manufacturername);
            oContainer.ReLoadProperty(f._suppliername);
            this.HasChanged = lOldHasChanged;
            oGEAlternativeNumberLogic.Enable();
            oGEManufacturerLogic.Enable();
            oGEProductNameLogic.Enable();
            oGESupplierLogic.Enable();
        }


        [ClipperCallingConvention(new string[] { })]
        public virtual void ClearChooseSupplier(params __Usual[] _p1)
        {
            oChooseManager.ClearChooseSupplier(oDummyComp);
            nSupplierId = oDummyComp.SupplierId;
            cSupplierName = oDummyComp.SupplierName;
        }


        public override void LoadMultiple(__Array aItems)
        {
            int i;
            uint j;
            // An empty selection resets everything: a new dummy bound to the container, cleared
            // type and room, manufacturer and supplier values read back from the new dummy, and
            // the four detail checkboxes enabled again.
            if (XSharp.RT.Functions.Empty(aItems))
            {
                oDummyComp = new TdbComponent(0, oProject);
                oContainer.Item = oDummyComp;
                oTFMRec = null;
                oRoom = null;
                nManufacturerId = oDummyComp.ManufacturerId;
                cManufacturerName = oDummyComp.ManufacturerName;
                nSupplierId = oDummyComp.SupplierId;
                cSupplierName = oDummyComp.SupplierName;
                oGEAlternativeNumberLogic.Enable();
                oGEManufacturerLogic.Enable();
                oGEProductNameLogic.Enable();
                oGESupplierLogic.Enable();
                var oGuiElems = oGUIElementCollection.GUIElements;
                j = XSharp.RT.Functions.ALen(oGuiElems);
                for (i = 1; i <= j; i++)
                {
                    // When the collection has at least two rows, each row whose second entry is a
                    // GUIElementLogical is unticked, and its children are enabled or disabled to
                    // match.
                    if (XSharp.RT.Functions.ALen(oGuiElems) >= 2 && XSharp.RT.Functions.IsInstanceOfUsual(((IIndexer)oGuiElems[i - 1])[1], f._guielementlogical))
                    {
                        var oGuiElem = (GUIElementLogical)__Usual.ToObject(((IIndexer)oGuiElems[i - 1])[1]);
                        oGuiElem.Control.Value = false;
                        oGuiElem.EnableDisableChildren();
                    }
                }

                oGEType._MarkElement(MarkType.Optional);
            }

            // The items are stored whether or not the reset above ran.
            base.aItems = aItems;
        }


        [ClipperCallingConvention(new string[] { })]
        public override bool Save(params __Usual[] _p1)
        {
            bool lRet;
            bool lCorrect = true;
            int i;
            uint l;
            // When nothing has changed, all validation and copying is skipped and the base save
            // runs directly.
            if (lHasChanged)
            {
                // A ticked type checkbox with no chosen type record blocks the save and marks the
                // type field as mandatory.
                if ((bool)oGETypeLogic.Value && XSharp.RT.Functions.Empty(oTFMRec))
                {
                    oGEType._MarkElement(MarkType.Mandatory);
                    lCorrect = false;
                }
                else
                {
                    oGEType._MarkElement(MarkType.Optional);
                }

                if (!lCorrect)
                {
                    Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_ERROR_INSERTING_NOT_NULL_VALUE"), this);
                    return false;
                }
                else
                {
                    Library_XSharp.Functions.ShowWaitCursor();
                    __Array aEditableComps = new __Array();
                    __Array aUneditableComps = new __Array();
                    l = XSharp.RT.Functions.ALen(aItems);
                    string cUneditableComps = "";
                    // Items are sorted by kind: uneditable components and systems are listed as
                    // "Number - Name" lines for the message, and editable ones are collected.
                    // Despite its name, aUneditableComps holds the editable systems.
                    for (i = 1; i <= l; i++)
                    {
                        if (XSharp.RT.Functions.IsInstanceOfUsual(aItems[i - 1], f._tdbcomponent))
                        {
                            TdbComponent oComp = (TdbComponent)__Usual.ToObject(aItems[i - 1]);
                            if (!oComp.Editable)
                            {
                                cUneditableComps += oComp.Number + " - " + oComp.Name + Environment.NewLine;
                            }
                            else
                            {
                                aEditableComps.Add(oComp);
                            }
                        }
                        else if (XSharp.RT.Functions.IsInstanceOfUsual(aItems[i - 1], f._tdbsystem))
                        {
                            TdbSystem oSys = (TdbSystem)__Usual.ToObject(aItems[i - 1]);
                            if (!oSys.Editable)
                            {
                                cUneditableComps += oSys.Number + " - " + oSys.Name + Environment.NewLine;
                            }
                            else
                            {
                                aUneditableComps.Add(oSys);
                            }
                        }
                    }

                    // The non-editable items are shown in a read-only message box with focus on
                    // OK, and saving goes on without them.
                    if ((cUneditableComps?.Length ?? 0) > 0)
                    {
                        MLBoxOK oMLBoxOK = new MLBoxOK(this, Language.GetLang("LANG_UNABLE_TO_EDIT_THE_FOLLOWING"), cUneditableComps);
                        oMLBoxOK.MLControl.ReadOnly = true;
                        oMLBoxOK.OKControl.SetFocus();
                        oMLBoxOK.Show(3);                        
                    }

                    // aItems is rebuilt from the editable systems and components only, so the base
                    // save and the later notifications skip every other item.
                    aItems = Library_XSharp.Functions.ArrayMerge(aUneditableComps, aEditableComps);
                    l = XSharp.RT.Functions.ALen(aUneditableComps);
                    for (i = 1; i <= l; i++)
                    {
                        var oSys = (TdbSystem)__Usual.ToObject(aUneditableComps[i - 1]);
                        // Systems receive only room, manufacturer and supplier; the type is
                        // applied to components alone.
                        if ((bool)oGERoomLogic.Value)
                        {
                            oSys.Room = oRoom;
                        }

                        if ((bool)oGEManufacturerLogic.Value)
                        {
                            oSys.ManufacturerId = nManufacturerId;
                            oSys.ManufacturerName = cManufacturerName;
                        }

                        if ((bool)oGESupplierLogic.Value)
                        {
                            oSys.SupplierId = nSupplierId;
                            oSys.SupplierName = cSupplierName;
                        }
                    }

                    l = XSharp.RT.Functions.ALen(aEditableComps);
                    for (i = 1; i <= l; i++)
                    {
                        var oComp = (TdbComponent)__Usual.ToObject(aEditableComps[i - 1]);
                        // Each value is copied only when its checkbox is ticked. For example, if
                        // only the supplier box is ticked, the components get nSupplierId and
                        // cSupplierName and keep their type, room and manufacturer.
                        if ((bool)oGETypeLogic.Value)
                        {
                            oComp.ClassificationRec = oTFMRec;
                        }

                        if ((bool)oGERoomLogic.Value)
                        {
                            oComp.Room = oRoom;
                        }

                        if ((bool)oGEManufacturerLogic.Value)
                        {
                            oComp.ManufacturerId = nManufacturerId;
                            oComp.ManufacturerName = cManufacturerName;
                        }

                        if ((bool)oGESupplierLogic.Value)
                        {
                            oComp.SupplierId = nSupplierId;
                            oComp.SupplierName = cSupplierName;
                        }
                    }
                }
            }            

            // After a successful base save, the view window is notified once for each entry in
            // aItems, which by this point may be the filtered list.
            lRet = base.Save();
            if (lRet)
            {
                l = XSharp.RT.Functions.ALen(aItems);
                for (i = 1; i <= l; i++)
                {
                    oTdbViewWindow.Notify(f._save, aItems[i-1]);
                }
            }

            return lRet;
        }


        public override void SetReadOnly(bool lValue)
        {
            // After read-only is applied to all elements, each checkbox re-applies enable/disable
            // to its children, using the same at-least-two-rows test as LoadMultiple.
            oElemCollection.SetReadOnly(lValue);
            int i;
            uint j;
            var oGuiElems = oElemCollection.GUIElements;
            j = XSharp.RT.Functions.ALen(oGuiElems);
            for (i = 1; i <= j; i++)
            {
                if (XSharp.RT.Functions.ALen(oGuiElems) >= 2 && XSharp.RT.Functions.IsInstanceOfUsual(((IIndexer)oGuiElems[i - 1])[1], f._guielementlogical))
                {
                    ((GUIElementLogical)__Usual.ToObject(((IIndexer)oGuiElems[i - 1])[1])).EnableDisableChildren();
                }
            }
            // Switching read-only mode clears the change flag and then records the new mode.
            lHasChanged = false;
            lIsReadOnly = lValue;
        }
    }
}
