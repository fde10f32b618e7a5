/*
 * Shows a TdbComponent in a data-bound edit form and keeps some of its fields editable or locked
 * depending on whether the component is unique or linked to a standard component. The constructor
 * binds each GUI element to an item property through oContainer and lays the elements out with a
 * DynamicGUIDrawer. The choose and clear handlers pass the current oItem to oChooseManager. Load
 * fills the contract combo box before calling the base load, then sets the read-only state of
 * product name, alternative number, supplier and manufacturer from IsUnique. Save reloads the item
 * when it succeeds, so the contracts and read-only states are worked out again.
 */
using System;
using System.Runtime.CompilerServices;
using XSharp;
using XSharp.Internal;
using static XSharp.Internal.TypeFactory;
using Torvoza.Galtenix.Classes;
using VO;
using Languages;
using Functions = global::XSharp.RT.Functions;

namespace galteNix
{
	public class TdbComponentDetailWindow : TdbItemDetailWindow
	{
		protected GUIElementLogical oGETypeUnique;
		protected GUIElementText oGEProductName;
		protected GUIElementText oGEAlternativeNumber;
		protected GUIElementButton oGESupplier;
		protected GUIElementButton oGEManufacturer;
		protected GUIElementButton oGERoom;
		protected GUIElementComboBox oGEContract;
		/// <summary>
		/// True once the combo box holds the manager's full contract list. Showing a non-editable
		/// component clears it, so the full list is filled in again only when the next editable
		/// component is loaded.
		/// </summary>
		protected bool lUserContractsLoaded;
		/// <summary>
		/// Holds every element the drawer created, so SetReadOnly can switch them all in one call.
		/// </summary>
		protected GUIElementCollection oElemCollection;
		protected TdbComponentChooseManager oChooseManager;

		/// <summary>
		/// TdbComponentDetailWindow(oOwner, oProject): the component's number and name, its product
		/// name, alternative number and room, its supplier and manufacturer (chosen through the choose
		/// manager) and whether it is unique.
		/// </summary>
		public TdbComponentDetailWindow(object oOwner, Project oProject) : base(oOwner, oProject)
		{
			oContainer = new GUIElementDBItemContainer();
			// The manager is created after oContainer because it is given that container.
			oChooseManager = new TdbComponentChooseManager(new __Usual(this), new __Usual(oProject), new __Usual(oContainer));
			var oDrawer = new DynamicGUIDrawer();
			oDrawer.Add(Language.GetLang("LANG_NUMBER"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("Number"))));
			oDrawer.Add(Language.GetLang("LANG_NAME"), new __Usual(oContainer.bind(new GUIElementText(new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("Name"))));
			// The first argument of each button matches a Choose method of this class, such as
			// ChooseType.
			oDrawer.Add(Language.GetLang("LANG_TFM_TYPE"), new __Usual(oContainer.bind(new GUIElementButton("ChooseType", 2, "...", "", new __Usual(new Dimension(200, 20))), new __Symbol("TextValue"), new __Symbol("ClassificationId"))));
			oDrawer.Add(Language.GetLang("LANG_STANDARD_COMPONENT"), new __Usual(oContainer.bind(new GUIElementButton("ChooseStandardComponent", 1, "...", "", new __Usual(new Dimension(300, 20))), new __Symbol("TextValue"), new __Symbol("StandardComponentName"))));
			oGEProductName = new GUIElementText(new __Usual(new Dimension(300, 20)));
			oDrawer.Add(Language.GetLang("LANG_PRODUCT_NAME"), new __Usual(oContainer.bind(oGEProductName, new __Symbol("TextValue"), new __Symbol("ProductName"))));
			oGEAlternativeNumber = new GUIElementText(new __Usual(new Dimension(200, 20)));
			oDrawer.Add(Language.GetLang("LANG_ALTERNATIVE_NO"), new __Usual(oContainer.bind(oGEAlternativeNumber, new __Symbol("TextValue"), new __Symbol("AlternativeNo"))));
			oGERoom = new GUIElementButton("ChooseRoom", 1, "...", "", new __Usual(new Dimension(200, 20)));
			oDrawer.Add(Language.GetLang("LANG_ROOM"), new __Usual(oContainer.bind(oGERoom, new __Symbol("TextValue"), new __Symbol("RoomFuncNoAndArchitectNo"))));
			oGEManufacturer = new GUIElementButton("ChooseManufacturer", 1, "...", "", new __Usual(new Dimension(300, 20)));
			oDrawer.Add(Language.GetLang("LANG_MANUFACTURER"), new __Usual(oContainer.bind(oGEManufacturer, new __Symbol("TextValue"), new __Symbol("ManufacturerName"))));
			oGESupplier = new GUIElementButton("ChooseSupplier", 1, "...", "", new __Usual(new Dimension(300, 20)));
			oDrawer.Add(Language.GetLang("LANG_SUPPLIER"), new __Usual(oContainer.bind(oGESupplier, new __Symbol("TextValue"), new __Symbol("SupplierName"))));
			// The combo box starts with the manager's full contract list; Load replaces it when
			// needed.
			oGEContract = new GUIElementComboBox(((TdbManager)(object)oProject.TdbManager).Contracts, 4);
			oDrawer.Add(Language.GetLang("LANG_CONTRACT"), new __Usual(oContainer.bind(oGEContract, new __Symbol("Value"), new __Symbol("ContractNo"))));
			oGETypeUnique = new GUIElementLogical();
			oDrawer.Add(Language.GetLang("LANG_UNIQUE"), new __Usual(oContainer.bind(oGETypeUnique, new __Symbol("Value"), new __Symbol("IsUnique"))));
			this.Draw(new __Usual(oDrawer), new __Usual(new Point(15, this.CanvasArea.Top - 15)), 1, new __Usual(new __Array()));
			// SetReadOnly works through this collection.
			oElemCollection = new GUIElementCollection(oDrawer.GUIElements);
		}
		[ClipperCallingConvention(new string[] { "oE" })]
		public override __Usual ButtonClick([CompilerGenerated] params __Usual[] a)
		{
			// Clipper-style argument unpacking: oE is NIL when no argument is passed.
			__Usual oE;
			if (a == null)
			{
				oE = __Usual._NIL;
			}
			else
			{
				int nCount = a.Length;
				if (nCount < 1)
				{
					oE = __Usual._NIL;
				}
				else
				{
					oE = a[0];
				}
			}
			// When the clicked control belongs to the unique checkbox, its element's Click runs
			// before the base handler.
			if (!Functions.Empty(oE) && !Functions.Empty(oGETypeUnique) && Functions.IVarGet(__Usual.ToObject(oE), "Control") == oGETypeUnique.Control)
			{
				oGETypeUnique.Click(null);
			}
			// Only oE is passed on to the base class; any further arguments are dropped.
			__Usual[] x = new __Usual[1];
			x[0] = oE;
			return base.ButtonClick(x);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseManufacturer([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ChooseManufacturer(oItem);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseRoom([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ChooseRoom(oItem, oGERoom);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseStandardComponent([CompilerGenerated] params __Usual[] a)
		{
			// Nothing changes unless the manager returns a non-empty choice.
			if (!Functions.Empty(oChooseManager.ChooseStandardComponent(oItem)))
			{
				__Usual oOwner = Owner;
				__Usual oNotify = f._notify;
				__Usual[] aArgs = new __Usual[2];
				// The owner gets a notify message with the save symbol and the item.
				aArgs[0] = f._save;
				aArgs[1] = oItem;
				Functions.Send(oOwner, oNotify, aArgs);
				// The standard component now supplies these four values, so the fields are locked.
				oGEAlternativeNumber.SetReadOnly(true);
				oGEProductName.SetReadOnly(true);
				oGESupplier.SetReadOnly(true);
				oGEManufacturer.SetReadOnly(true);
			}
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseSupplier([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ChooseSupplier(oItem);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ChooseType([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ChooseType(oItem, true);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ClearChooseManufacturer([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ClearChooseManufacturer(oItem);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ClearChooseRoom([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ClearChooseRoom(oItem, oGERoom);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ClearChooseStandardComponent([CompilerGenerated] params __Usual[] a)
		{
			// Unlike choosing, clearing always notifies the owner and unlocks the four fields.
			oChooseManager.ClearChooseStandardComponent(oItem);
			__Usual oOwner = Owner;
			__Usual oNotify = f._notify;
			__Usual[] aArgs = new __Usual[2];
			aArgs[0] = f._save;
			aArgs[1] = oItem;
			Functions.Send(oOwner, oNotify, aArgs);
			oGEAlternativeNumber.SetReadOnly(false);
			oGEProductName.SetReadOnly(false);
			oGESupplier.SetReadOnly(false);
			oGEManufacturer.SetReadOnly(false);
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ClearChooseSupplier([CompilerGenerated] params __Usual[] a)
		{
			oChooseManager.ClearChooseSupplier(oItem);
		}
		public override bool Load(DBRecord oItem, bool lForceReload)
		{
			// The contracts are refilled only when the combo box and its control exist, the item
			// is a TdbComponent, and it is either a different item or lForceReload is set.
			if (!Functions.Empty(oGEContract) && !Functions.Empty(oGEContract.Control) && Functions.IsInstanceOfUsual(oItem, (string)f._tdbcomponent) && (oItem != this.oItem || lForceReload))
			{
				TdbComponent oComp = (TdbComponent)oItem;
				if (Functions.IsInstanceOfUsual(oGEContract.Control, (string)f._combobox))
				{
					ComboBox oCB = (ComboBox)oGEContract.Control;
					// A non-editable component shows just its own contract, as one [ContractText,
					// ContractNo] entry.
					if (!oComp.Editable)
					{
						lUserContractsLoaded = false;
						oCB.FillUsing(new __Array(new __Usual[] { new __Array(new __Usual[] { oComp.ContractText, oComp.ContractNo }) }));
					} else if (!lUserContractsLoaded)
					{
						TdbManager oDBM = (TdbManager)(object)oProject.TdbManager;
						oCB.FillUsing(oDBM.Contracts);
						lUserContractsLoaded = true;
					}
				}
			}
			if (base.Load(oItem, lForceReload))
			{
				if (!Functions.Empty(oGETypeUnique))
				{
					// EnableDisableChildren can mark the window as changed, so the flag is saved
					// and restored to keep loading from counting as an edit.
					bool lTmp = this.lHasChanged;
					oGETypeUnique.EnableDisableChildren(Array.Empty<__Usual>());
					this.lHasChanged = lTmp;
				}
				if (Functions.IsInstanceOfUsual(oItem, (string)f._tdbcomponent))
				{
					TdbComponent oComp = (TdbComponent)oItem;
					// Unique components are unlocked only when the window is not read-only; other
					// components are always locked.
					if (oComp.IsUnique)
					{
						if (!lIsReadOnly)
						{
							oGEAlternativeNumber.SetReadOnly(false);
							oGEProductName.SetReadOnly(false);
							oGESupplier.SetReadOnly(false);
							oGEManufacturer.SetReadOnly(false);
						}
					}
					else
					{
						oGEAlternativeNumber.SetReadOnly(true);
						oGEProductName.SetReadOnly(true);
						oGESupplier.SetReadOnly(true);
						oGEManufacturer.SetReadOnly(true);
					}
					oGERoom.Control.ToolTipText = oComp.RoomFuncNoAndArchitectNo;
				}
				return true;
			}
			return false;
		}
		[ClipperCallingConvention(new string[] { })]
		public virtual void ReloadStandardComponentData([CompilerGenerated] params __Usual[] a)
		{
			// The five properties are read again from the item, and lHasChanged is kept so this
			// refresh does not count as an edit.
			bool lTmp = this.lHasChanged;
			oContainer.ReLoadProperty(f._standardcomponentname);
			oContainer.ReLoadProperty(f._productname);
			oContainer.ReLoadProperty(f._alternativeno);
			oContainer.ReLoadProperty(f._manufacturername);
			oContainer.ReLoadProperty(f._suppliername);
			this.lHasChanged = lTmp;
		}
		[ClipperCallingConvention(new string[] { })]
		public override bool Save([CompilerGenerated] params __Usual[] a)
		{
			if (base.Save(Array.Empty<__Usual>()))
			{
				// A forced reload runs the contract and read-only logic in Load again for the
				// saved item.
				Load(oItem, true);
				return true;
			}
			return false;
		}
		public override void SetReadOnly(bool lValue)
		{
			// Applies to every drawn element, and clears the changed flag.
			oElemCollection.SetReadOnly(lValue);
			lHasChanged = false;
			lIsReadOnly = lValue;
		}
	}
}
