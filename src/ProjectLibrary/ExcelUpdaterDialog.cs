/*
 * Runs a dialog that imports rows from a chosen Excel sheet into the project through a subclass,
 * inside one SQL transaction. DrawControls builds one check box and column field per import
 * attribute. Choosing a file or sheet, or changing the start row, reads the header rows and fills
 * in the matching columns, both for fixed attributes and, when a window cache is set, for dynamic
 * fields. DoActions validates the chosen columns and begins the transaction. It then reads the
 * sheet in chunks and hands each row to ImportRow, and EndImport commits or rolls back. Subclasses
 * supply the attributes and the row import, and can hook in before import, after import and at
 * other points.
 */
using System;
using System.Collections.Generic;
using Infrastructure.DynGUI;
using Integration.Office;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Lib = Library_XSharp.Functions;

/// <summary>
/// The ExcelUpdaterDialog class.
/// </summary>
public abstract class ExcelUpdaterDialog : DialogWithProgressWindow, Desktop.Common.Dialogs.Legacy.IVulcanDialogThatDrawControls
{
	private const int WM_NCLBUTTONDOWN = 0x00A1;
	private const uint WM_SYSCOMMAND = 0x0112;
	private const int SC_SIZE = 0xF000;

	private const int OFN_SHOWHELP = 0x00000010;
	private const int OFN_ALLOWMULTISELECT = 0x00000200;
	private const int OFN_ENABLESIZING = 0x00800000;

	/// <summary>
	/// Project whose SqlExecuter opens the import transaction.
	/// </summary>
	protected Torvoza.Galtenix.Classes.Project oProject;
	/// <summary>
	/// Reader for the current file; SetFile and DoActions quit it before replacing it, and Quit and
	/// Close quit it.
	/// </summary>
	protected ExcelReader oExcelReader;
	protected GUIElementButton oFileGE;
	protected GUIElementNumeric oStartRowGE;
	protected GUIElementComboBox oGESheets;
	/// <summary>
	/// One bound container per import attribute, in the order BuildImportAttributes returned them;
	/// validation saves their bindings back into the attributes.
	/// </summary>
	protected __Array aContainers;
	/// <summary>
	/// First Excel column to read, as a 1-based number, set by _ValidateImportAttributes; 0 means
	/// no valid included column.
	/// </summary>
	protected int nStartCol;
	/// <summary>
	/// Last Excel column to read, clipped to the sheet's last used column once validation succeeds.
	/// </summary>
	protected int nEndCol;
	protected GUIElementCollection oGUIElementCollection;

	/// <summary>
	/// Controls of each import attribute keyed by its label; a later attribute with the same label
	/// replaces the earlier entry.
	/// </summary>
	private Dictionary<string, ExcelImportAttribute> oAttributeControls;
	/// <summary>
	/// Path of the file last opened successfully; empty until then, which keeps the start-row
	/// handler and the start button inactive.
	/// </summary>
	protected string cChosenFileName;
	protected __Array aCustomAttributes;

	protected MsgLoggerShowsMessagesBase oLogger;
	/// <summary>
	/// When true, a header match also ticks the attribute's check box if that box is enabled.
	/// </summary>
	protected bool lEnableMatchedFields;
	/// <summary>
	/// Text merged with the logger's affected row count in the success message.
	/// </summary>
	protected __Usual cNumberOfRowsAffected;

	/// <summary>
	/// When set, the dialog builds dynamic import attributes from it and shows the dynamic field
	/// button.
	/// </summary>
	protected Domain.DynGui.WindowCache oWindowCache;
	protected FieldDataManager oFieldDataManager;
	protected string cDynDataName;
	protected __Array aDynDataAttributes;

	/// <summary>
	/// Header values last used for matching: either one row of strings or four rows of header
	/// arrays.
	/// </summary>
	private __Array aExcelHeaderValues;
	private PushButton oDynamicFieldButton; // to open dialog for dynamic field import settings

	private Torvoza.Galtenix.Library.ExcelWrapperVO oWrapper;
	/// <summary>
	/// Open only between the begin in DoActions and the end of EndImport, which clears it.
	/// </summary>
	private Infrastructure.Data.ISqlTransaction oTransaction;

	/// <summary>
	/// Set while FindMatchingHeaders writes a guessed start row, so a focus change during that
	/// write does not match the headers again.
	/// </summary>
	private bool lPreventFindingMatchingHeaders;

	// dynamic data attribute headings mapped to their corresponding object
	// if a heading is used more than once in the Excel file the value is set to null
	private Dictionary<string, DynamicImportAttribute> oDynDataAttributeMap = null;
	/// <summary>
	/// The map is filled once per dialog, the first time the dynamic attributes are built.
	/// </summary>
	private bool lDynDataAttributeMapLoaded = false;

	/// <summary>
	/// Start row text last handled, so leaving the field without changing it does nothing.
	/// </summary>
	private string cStartRowNumber = "";
	/// <summary>
	/// Set while a guessed start row is written, so the confirmation question is skipped.
	/// </summary>
	private bool lReadingSheet = false; // prevent update on read of sheet

	private bool lEnableResizeDialog = false; // because is buggy on some computer, full day is lost without this

	protected abstract void InitializeAttributes(params __Usual[] args);

	public ExcelUpdaterDialog()
	{
	}

	/// <summary>
	/// Creates the collections that DrawControls and the matching code fill.
	/// </summary>
	public ExcelUpdaterDialog(IntPtr oOwner, Torvoza.Galtenix.Classes.Project oProject, bool lModal)
		: base(oOwner, "IDD_DEFDLG", lModal)
	{
		this.oProject = oProject;
		oAttributeControls = new Dictionary<string, ExcelImportAttribute>();
		aContainers = new __Array();
		aCustomAttributes = new __Array();
		oDynDataAttributeMap = new Dictionary<string, DynamicImportAttribute>();
	}

	/// <summary>
	/// Builds the dialog once the subclass is set up: file, sheet and start row, the subclass's
	/// extra settings, then one row per import attribute (include check box and the Excel column),
	/// the button for the dynamic fields when the subclass gave a form, and start/close.
	/// </summary>
	public virtual void DrawControls()
	{
		// The file button, sheet list and start row come first, with a default start row of 2,
		// which assumes one header row.
		DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
		oFileGE = new GUIElementButton("ChooseFile", 2, "", "", new Dimension(300, 20));
		oDrawer.Add(Language.GetLang("LANG_EXCEL_FILE"), oFileGE);
		oGESheets = new GUIElementComboBox(new __Array(), 4, new Dimension(300, 20), "", false);
		oDrawer.Add(Language.GetLang("LANG_SHEET"), oGESheets);
		oStartRowGE = new GUIElementNumeric(5, 0);
		oStartRowGE.DefaultVal = 2;
		oDrawer.Add(Language.GetLang("LANG_ROW"), oStartRowGE);
		AddExtraSettings(oDrawer);

		__Array aAttribs = BuildImportAttributes();
		__Array aAttribRows = new __Array();
		int nLen = (int)RT.ALen(aAttribs);
		for (int i = 1; i <= nLen; i++)
		{
			// The check box is the parent of the column field; a mandatory attribute starts
			// checked and its box enabled.
			ImportAttribute oAttrib = (ImportAttribute)__Usual.ToObject(aAttribs[i - 1]);
			GUIElementLogical oCheck = new GUIElementLogical();
			GUIElementText oText = new GUIElementText(new Dimension(40, 20));
			oCheck.AddChild(oText);
			oCheck.DefaultVal = oAttrib.IsMandatory;
			oCheck.DefaultEnableVal = oAttrib.IsMandatory;
			__Array aRow = new __Array(new __Usual[] { oCheck, oText });
			oDrawer.Add(oAttrib.Label, aRow);
			RT.AAdd(aAttribRows, aRow);
			oAttrib.ColGuiElement = new __Usual(oText);

			GUIElementDBItemContainer oContainer = new GUIElementDBItemContainer();
			// These bindings tie the check box to INCLUDEINIMPORT and the field to DATACOL, so
			// _SaveBindings in validation copies the user's choices into the attribute.
			oContainer.bind(oCheck, new __Symbol("VALUE"), new __Symbol("INCLUDEINIMPORT"));
			oContainer.bind(oText, new __Symbol("VALUE"), new __Symbol("DATACOL"));
			oContainer.ItemNoLoad = oAttrib;
			RT.AAdd(aContainers, oContainer);
			oAttributeControls[oAttrib.Label] = new ExcelImportAttribute(oAttrib, oCheck, oText);
		}
		// Called after all rows exist so the subclass can look its attributes up by label.
		InitializeAttributes();

		// Controls are placed from the top of the canvas area, 10 pixels higher.
		oDrawer.Draw(this, new Point(5, RT.IVarGet(__Usual.ToObject(this.CanvasArea), "Top") - 10));
		new GUIElementCollection(oDrawer.GUIElements).SetDefaultValues();
		// The collection holds only the import attribute rows (label, check box, column field),
		// as ReadSheet, ClearGUIElements and FindCommonAttributeMatches read it.
		oGUIElementCollection = new GUIElementCollection(aAttribRows);
		// The drawn controls and the attribute map exist only now, so mandatory attributes are
		// locked in this second pass.
		for (int i = 1; i <= nLen; i++)
		{
			ImportAttribute oAttrib = (ImportAttribute)__Usual.ToObject(aAttribs[i - 1]);
			if (oAttrib.IsMandatory)
			{
				SetMandatoryAttributeStatus(oAttrib.Label, true, false);
			}
		}

		// The button starts disabled and is enabled once headers have been matched.
		if (oWindowCache != null)
		{
			oDynamicFieldButton = new PushButton(new __Usual(this), 3, new __Usual(new Point(5, 5)), new __Usual(new Dimension(200, 20)), "");
			oDynamicFieldButton.HyperLabel = new __Usual(GenerateDynamicFieldButtonHyperLabel());
			oDynamicFieldButton.Show();
			oDynamicFieldButton.Disable();
		}
		AddButtons(false);
	}

	public override __Usual Dispatch(params __Usual[] args)
	{
		__Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;

		// When resizing is not enabled, every event goes straight to the base handler.
		if (!lEnableResizeDialog)
		{
			return base.Dispatch(oEvent);
		}

		// fix up the thick resize border around our dialog for some types resizing the dialog
		// https://docs.microsoft.com/en-us/windows/win32/winmsg/windowing#hit-test-codes
		__Usual uMessage = RT.IVarGet(__Usual.ToObject(oEvent), "Message");
		__Usual uWParam = RT.IVarGet(__Usual.ToObject(oEvent), "wParam");
		// Hit-test codes 10 to 17 are the border edges and corners; subtracting 9 gives 1 to 8,
		// which is added to SC_SIZE to start sizing from that edge, so a press on code 10 posts
		// SC_SIZE + 1.
		if (uMessage == WM_NCLBUTTONDOWN && uWParam > 9 && uWParam < 18)
		{
			// The press is turned into a system size command and reported as handled, so the base
			// handler does not act on it too.
			VOWin32APILibrary.Functions.PostMessage(this.Handle(), WM_SYSCOMMAND, (uint)(SC_SIZE + uWParam - 9), 0);
			return 1;
		}

		return base.Dispatch(oEvent);
	}

	public void OpenDynamicImportAttributeDialog()
	{
	}

	/// <summary>
	/// Returns true as soon as one dynamic attribute is included, and false when none is.
	/// </summary>
	protected bool IncludeDynamicAttributeInImport(params __Usual[] args)
	{
		uint nLen = RT.ALen(aDynDataAttributes);
		for (uint i = 1; i <= nLen; i++)
		{
			if ((bool)RT.IVarGet(__Usual.ToObject(aDynDataAttributes[(int)i - 1]), "IncludeInImport"))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null for an unknown label, like the two lookups below.
	/// </summary>
	protected virtual ImportAttribute GetImportAttribute(string cName)
	{
		if (oAttributeControls.ContainsKey(cName))
		{
			return oAttributeControls[cName].Attribute;
		}
		return null;
	}

	protected GUIElementLogical GetImportAttributeCheckBox(string cName)
	{
		if (oAttributeControls.ContainsKey(cName))
		{
			return oAttributeControls[cName].CheckBox;
		}
		return null;
	}

	protected ExcelImportAttribute GetExcelImportAttribute(string cName)
	{
		if (oAttributeControls.ContainsKey(cName))
		{
			return oAttributeControls[cName];
		}
		return null;
	}

	/// <summary>
	/// Marks an attribute as mandatory or not and updates its check box; unknown labels are
	/// ignored.
	/// </summary>
	protected void SetMandatoryAttributeStatus(string cName, bool lSetMandatory, bool lUpdateEnableDisable)
	{
		if (oAttributeControls.ContainsKey(cName))
		{
			ExcelImportAttribute oXAttr = oAttributeControls[cName];
			oXAttr.Attribute.IsMandatory = lSetMandatory;
			GUIElementLogical oCheckBox = oXAttr.CheckBox;
			if (lSetMandatory)
			{
				oCheckBox.Value = true;
				oCheckBox.DefaultEnableVal = true;
				if (lUpdateEnableDisable)
				{
					// The box is enabled only when the caller asks, as during DrawControls the
					// control may not yet be ready to switch.
					oCheckBox.Enable();
				}
				// Make sure mandatory fields are always checked
				oCheckBox.SetReadOnly(false);
				oCheckBox.Click(null);
				// Locking the box again after the click keeps the user from clearing a mandatory
				// attribute.
				oCheckBox.SetReadOnly(true);
			}
			else
			{
				// A no longer mandatory box is unlocked but keeps its current value.
				oCheckBox.DefaultEnableVal = false;
				oCheckBox.SetReadOnly(false);
			}
		}
	}

	/// <summary>
	/// Read-only unchecks and locks both controls, which excludes the attribute from import;
	/// writable checks and unlocks them.
	/// </summary>
	protected void SetAttributeControlsReadOnly(string cName, bool lReadOnly)
	{
		if (!oAttributeControls.ContainsKey(cName))
		{
			return;
		}

		ExcelImportAttribute oXAttr = oAttributeControls[cName];
		if (lReadOnly)
		{
			oXAttr.CheckBox.DefaultEnableVal = false;
			oXAttr.CheckBox.Value = false;
		}
		else
		{
			oXAttr.CheckBox.DefaultEnableVal = true;
			oXAttr.CheckBox.Value = true;
		}

		oXAttr.CheckBox.SetReadOnly(lReadOnly);
		oXAttr.TextField.SetReadOnly(lReadOnly);
	}

	/// <summary>
	/// Resets every dynamic attribute to not included and no column before a new match.
	/// </summary>
	private void ClearDynamicAttributeMatches()
	{
		if (RT.Empty(aDynDataAttributes))
		{
			return;
		}

		int nLen = (int)RT.ALen(aDynDataAttributes);
		DynamicImportAttribute o;
		for (int u = 1; u <= nLen; u++)
		{
			o = (DynamicImportAttribute)__Usual.ToObject(aDynDataAttributes[u - 1]);
			o.IncludeInImport = false;
			o.DataCol = "";
		}
	}

	/// <summary>
	/// Ends the import: any logged error forces a rollback, otherwise a true argument commits.
	/// Returns whether it committed, and shows the logger's messages with the outcome.
	/// </summary>
	private bool EndImport(bool lCommit)
	{
		string cOutput = "";

		HideProgress();
		// Without an executer nothing can be ended, so the method stops before showing messages.
		if (oProject.SqlExecuter == null)
		{
			cOutput = Language.GetLang("LANG_NO_CONNECTION");
			return false;
		}

		// One logged error is enough to roll back an import that was about to commit.
		if (oLogger.NoErrors > 0)
		{
			lCommit = false;
		}
		if (!lCommit)
		{
			// The transaction may not be open yet, for example when the sheet could not be
			// selected.
			if (oTransaction != null)
			{
				oTransaction.Rollback();
			}
			cOutput = Language.GetLang("LANG_ERROR_IMPORT_ROLLBACK");
		}
		else
		{
			oTransaction.Commit();
			// Commits only on the success path, where DoActions began the transaction.
			cOutput = Lib.StringMerge((string)cNumberOfRowsAffected, oLogger.AffectedRows);
		}
		oTransaction = null;

		oLogger.ShowMessages(this, this.Caption, cOutput);

		return lCommit;
	}

	private void ReadSheet()
	{
		// Asks whether the included fields should be refreshed; answering No keeps the user's
		// current choices but still builds the dynamic attributes.
		bool lUpdateRetained = System.Windows.MessageBox.Show(Language.GetLang("LANG_CONFIRM_UPDATE_OF_INCLUDED_FIELDS"), string.Empty, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes;
		if (lUpdateRetained)
		{
			// Clear all controls before starting
			oGUIElementCollection.ClearAll();
			// Clearing and then restoring defaults keeps mandatory attributes checked.
			oGUIElementCollection.SetDefaultValues();
		}

		if (oWindowCache != null)
		{
			// Dynamic attributes are built only once per dialog; later sheets reuse them and only
			// clear their matches.
			if (RT.Empty(aDynDataAttributes))
			{
				aDynDataAttributes = DynamicImportAttributeBuilder.Build(oWindowCache, oFieldDataManager, oProject);
				HandleDynDataAttributesCreated();

				if (!lDynDataAttributeMapLoaded)
				{
					LoadDynDataAttributeMap();
					lDynDataAttributeMapLoaded = true;
				}
			}
			else if (lUpdateRetained)
			{
				ClearDynamicAttributeMatches();
			}
		}

		// Header matching runs only when the user agreed to the refresh.
		if (lUpdateRetained)
		{
			FindMatchingHeaders();
		}

		// Called whether or not the headers were matched.
		HandleSheetWasRead();
	}

	protected virtual void HandleSheetWasRead()
	{
	}

	public override __Usual EditFocusChange(params __Usual[] args)
	{
		__Usual uEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		EditFocusChangeEvent oEditFocusChange;
		string uEditVal = "";
		base.EditFocusChange(uEvent);

		oEditFocusChange = (EditFocusChangeEvent)__Usual.ToObject(uEvent);
		// Only leaving the start row field with a file already open triggers header matching.
		if ((object)oEditFocusChange.Control == (object)oStartRowGE.Control && !oEditFocusChange.GotFocus && !RT.Empty(cChosenFileName))
		{
			//find the last header row before starting to import because of
			//headers can be spanned over several rows

			uEditVal = ((string)((SingleLineEdit)(object)oStartRowGE.Control).TextValue).Trim();
			// Empty text or unchanged text does nothing, which also skips the question when focus
			// leaves twice.
			if (string.IsNullOrEmpty(uEditVal) || string.Compare(uEditVal, cStartRowNumber) == 0)
			{
				return __Usual._NIL;
			}

			// Stored before the question, so declining once is not asked again for the same value.
			cStartRowNumber = uEditVal;

			if (!lReadingSheet && System.Windows.MessageBox.Show(Language.GetLang("LANG_CONFIRM_UPDATE_OF_INCLUDED_FIELDS"), string.Empty, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
			{
				return __Usual._NIL;
			}

			// The row above the start row is taken as the last header row; a start row of 1 has no
			// header above it, so nothing is matched.
			int uLastHeaderRow = Convert.ToInt32(uEditVal);

			if (uLastHeaderRow > 1 && oExcelReader != null && !lPreventFindingMatchingHeaders)
			{
				try
				{
					// A start row of 6 reads row 5 as the header row, and row 2 to 5 as a possible
					// four-row header.
					FindMatchingHeaders(uLastHeaderRow - 1, false);
				}
				catch (ExcelWrapperException e)
				{
					if (e.InnerException != null)
					{
						Frontend.Infrastructure.DI.Container.Instance.Get<Frontend.Controls.WPF.ErrorPresenter>().PresentError("", e.Message, e.InnerException.Message);
					}
					else
					{
						Frontend.Infrastructure.DI.Container.Instance.Get<Frontend.Controls.WPF.ErrorPresenter>().PresentError("", e.Message, "");
					}
					// Shows the logger's messages; no transaction is open here, so nothing is
					// rolled back.
					EndImport(false);
					return __Usual._NIL;
				}
				if (oDynamicFieldButton != null)
				{
					UpdateDynamicFieldButtonHyperLabel();
				}
			}
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Checks the start row and every included attribute, fixed and dynamic, collects the included
	/// ones into aAttribs and sets nStartCol and nEndCol. Returns false when any check fails or no
	/// column is valid.
	/// </summary>
	public virtual bool _ValidateImportAttributes(__Array aAttribs)
	{
		uint uImptAttrib;
		ImportAttribute oAttrb;
		uint nElement;
		__Array aPossibleAttribs = new __Array();
		bool lReturnVal = true;

		nStartCol = 0;
		nEndCol = 0;
		oStartRowGE._MarkElement(MarkType.MARK_OK);
		// Verify that the row to start reading from is > 0
		if (oStartRowGE.Value <= 0)
		{
			oStartRowGE._MarkElement(MarkType.MARK_INVALID);
			lReturnVal = false;
		}

		// Copies the check box and column values into each bound attribute before they are read
		// below.
		RT.ASend(aContainers, "_SaveBindings");

		nElement = RT.ALen(aContainers);
		for (uImptAttrib = 1; uImptAttrib <= nElement; uImptAttrib++)
		{
			RT.AAdd(aPossibleAttribs, RT.IVarGet(__Usual.ToObject(aContainers[(int)uImptAttrib - 1]), "Item"));
		}
		if (!RT.Empty(aDynDataAttributes))
		{
			aPossibleAttribs = Lib.ArrayMerge(aPossibleAttribs, aDynDataAttributes);
		}

		// Verify that all import attributes are valid
		nElement = RT.ALen(aPossibleAttribs);
		// Each attribute's error mark is cleared first, so marks from an earlier run do not
		// remain.
		for (uImptAttrib = 1; uImptAttrib <= nElement; uImptAttrib++)
		{
			oAttrb = (ImportAttribute)__Usual.ToObject(aPossibleAttribs[(int)uImptAttrib - 1]);
			oAttrb.ClearError();

			if (oAttrb.IncludeInImport)
			{
				bool lIsValidDataCol;
				lIsValidDataCol = oAttrb.CheckIfDataColumnIsValid();
				lReturnVal = lIsValidDataCol & lReturnVal;
				// A column past the last used one is an error even when the address itself is
				// valid.
				if (oAttrb.ExcelColAsInt > oExcelReader.GetLastUsedColumnNumber())
				{
					oAttrb.MarkError();
					lReturnVal = false;
					lIsValidDataCol = false;
				}
				if (lIsValidDataCol)
				{
					// Only valid columns widen the range; for columns C, F and D, nStartCol ends
					// at 3 and nEndCol at 6.
					if (nStartCol == 0)
					{
						nStartCol = oAttrb.ExcelColAsInt;
						nEndCol = oAttrb.ExcelColAsInt;
					}
					else
					{
						nStartCol = (int)RT.Min(nStartCol, oAttrb.ExcelColAsInt);
						nEndCol = (int)RT.Max(nEndCol, oAttrb.ExcelColAsInt);
					}
				}

				// now check for duplicates in that other Import Attributes are not using same source column
				uint nElementRet = 0;
				// aAttribs holds only the included attributes already checked, so the first
				// earlier attribute with the same column is found and both are marked.
				uint nAttribs = RT.ALen(aAttribs);
				for (uint i = 1; i <= nAttribs; i++)
				{
					if (RT.IVarGet(__Usual.ToObject(aAttribs[(int)i - 1]), "DataCol") == oAttrb.DataCol)
					{
						nElementRet = i;
						break;
					}
				}
				if (nElementRet > 0)
				{
					oAttrb.MarkError();
					((ImportAttribute)__Usual.ToObject(aAttribs[(int)nElementRet - 1])).MarkError();
					lReturnVal = false;
				}

				// Each included attribute is appended whether or not it is valid, so aAttribs also
				// serves the error search below.
				RT.AAdd(aAttribs, new __Usual(oAttrb));
			}
		}

		// With no valid column there is nothing to read, so validation fails.
		if (nStartCol == 0)
		{
			lReturnVal = false;
		}
		if (lReturnVal)
		{
			// Applied only on success, as nEndCol is already limited by the column check above.
			nEndCol = (int)RT.Min(nEndCol, oExcelReader.GetLastUsedColumnNumber());
		}
		if (!lReturnVal)
		{
			// Open the dynamic field settings if one of them is not valid
			bool lDynamicError = false;
			// When a dynamic attribute has an error, the dynamic field settings are opened.
			uint nAttribs = RT.ALen(aAttribs);
			for (uint i = 1; i <= nAttribs; i++)
			{
				object o = __Usual.ToObject(aAttribs[(int)i - 1]);
				if ((bool)RT.IVarGet(o, "IsError") && RT.IsInstanceOf(o, "DynamicImportAttribute"))
				{
					lDynamicError = true;
					break;
				}
			}
			if (lDynamicError)
			{
				OpenDynamicImportAttributeDialog();
			}
		}

		return lReturnVal;
	}

	/// <summary>
	/// Returning false rolls the import back; the default accepts.
	/// </summary>
	public virtual bool AfterImport(params __Usual[] args)
	{
		return true; // you should probably override this
	}

	/// <summary>
	/// Called after the transaction is begun and before any row is read; returning false rolls
	/// back.
	/// </summary>
	public virtual bool BeforeImport(params __Usual[] args)
	{
		return true; // you should probably override this
	}

	public virtual __Array BuildImportAttributes(params __Usual[] args)
	{
		return new __Array();
	}

	/// <summary>
	/// Passes a button click to the attribute row that owns the control; clicks on other controls
	/// do nothing here.
	/// </summary>
	public override __Usual ButtonClick(params __Usual[] args)
	{
		__Usual oControlEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		Control oButton;
		GUIElement oGE;

		base.ButtonClick(oControlEvent);

		oButton = (Control)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oControlEvent), "Control"));
		if (oButton == null)
		{
			return __Usual._NIL;
		}

		oGE = oGUIElementCollection.GetGUIElementFromControl(oButton);

		if (oGE != null)
		{
			oGE.Click(oButton);
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Lets the user pick one Excel file and opens it through SetFile.
	/// </summary>
	public void ChooseFile()
	{
		string cFileName;
		OpenDialog oOpenDialog;

		cFileName = "";
		oOpenDialog = new OpenDialog(new __Usual(this), "");
		oOpenDialog.SetStyle(OFN_ALLOWMULTISELECT, false);
		oOpenDialog.SetStyle(OFN_SHOWHELP, false);
		oOpenDialog.SetStyle(OFN_ENABLESIZING, true);
		// The Excel filter is the first entry, so it is selected when the dialog opens.
		oOpenDialog.SetFilter(
			new __Array(new __Usual[] { "*.XLSB;*.XLSM;*.XLSX", "*.*" }),
			new __Array(new __Usual[] { Language.GetLang("LANG_EXCEL_FILE"), Language.GetLang("LANG_ALL_FILES") }),
			1);
		oOpenDialog.Show();

		cFileName = (string)oOpenDialog.FileName;

		// A cancelled choice keeps any file already opened and disables start only when none was
		// chosen before.
		if (RT.Empty(cFileName))
		{
			if (RT.Empty(cChosenFileName))
			{
				oStartStopButton.Disable();
			}
			return;
		}

		SetFile(cFileName);
	}

	/// <summary>
	/// Excel is quit before the dialog closes, so the reader is not left running.
	/// </summary>
	public override __Usual Close(params __Usual[] args)
	{
		__Usual oEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		Quit();
		return base.Close(oEvent);
	}

	/// <summary>
	/// Runs the import: reopens the file, selects the sheet, validates the attributes, then imports
	/// the rows in chunks inside one transaction, ending through EndImport on every path after the
	/// logger exists.
	/// </summary>
	public override void DoActions()
	{
		__Array aAttribs;
		ComboBox oSheets = (ComboBox)(object)oGESheets.Control;

		// Open Excel
		oExcelReader.Quit();
		// The file is opened again, so the import reads the file as it is now and not the reader
		// used for header matching.
		oExcelReader = new ExcelReader(cChosenFileName);
		if (!oExcelReader.Start())
		{
			oExcelReader.Quit();
			return;
		}

		oLogger = CreateMsgLogger();

		// Get Sheet to read
		if (!oExcelReader.SetActiveSheet(oSheets.CurrentItem))
		{
			// No transaction is open yet, so EndImport only shows this error.
			oLogger.LogErr("Error setting sheet to :" + RT.AsString(oSheets.CurrentItem));
			EndImport(false);
			return;
		}

		// Get From Column & To Column
		aAttribs = new __Array();
		// Nothing has been begun yet, so a failed validation just returns and leaves the error
		// marks visible.
		if (!_ValidateImportAttributes(aAttribs))
		{
			return;
		}

		// Set last start read row
		int nLastRow;
		// Start row 2 sets RowNo to 1, so the row number that NextRow returns drives the progress
		// bar.
		int nRow = (int)oStartRowGE.Value;
		oLogger.RowNo = nRow - 1;
		// Rows are read up to the sheet's last row as the reader reports it.
		nLastRow = oExcelReader.MaxRow;

		int nStartColOffset;
		uint chunkStartRow, dwGet;
		uint uChunkSize = 50;
		uint nExtractedRows, nChunkAttrib, nElement;
		__Array aExtractedRows;

		// Set Progress Window
		ProgressBarDialog oProg = ShowProgress(false, (int)RT.Max(nLastRow - nRow, 0));

		// Set attributes Start col and also set Calling logger object
		nElement = RT.ALen(aAttribs);
		// Each attribute gets the distance from column A to the first column read, as the rows
		// hold only columns nStartCol to nEndCol.
		nStartColOffset = nStartCol - 1;
		for (nChunkAttrib = 1; nChunkAttrib <= nElement; nChunkAttrib++)
		{
			ImportAttribute aAttrib = (ImportAttribute)__Usual.ToObject(aAttribs[(int)nChunkAttrib - 1]);
			aAttrib.ColOffset = nStartColOffset;
			aAttrib.Logger = oLogger;
		}

		// Begin transaction
		oTransaction = oProject.SqlExecuter.BeginTransaction();

		// Call Pre Import Method
		if (!BeforeImport())
		{
			// BeforeImport runs inside the open transaction, so whatever it wrote is rolled back
			// too.
			EndImport(false);
			return;
		}

		// Read actual data per real data-rows
		// each time we read a chunk of (uChunkSize) rows
		chunkStartRow = (uint)nRow;
		bool lCommitted;
		// With start row 2 and last row 120, the chunks are rows 2 to 51, 52 to 101 and 102 to
		// 120, the last one cut at nLastRow.
		while (chunkStartRow <= (uint)nLastRow)
		{
			oLogger.LogDebug("reading chunc: " + RT.AsString(chunkStartRow) + " " + RT.AsString(chunkStartRow + uChunkSize));
			try
			{
				// The chunk's last row, clipped to the sheet's last row.
				int tmpStartRow = (int)(chunkStartRow + uChunkSize) - 1;
				if (tmpStartRow > nLastRow)
				{
					tmpStartRow = nLastRow;
				}
				aExtractedRows = oExcelReader.ReadRows(nStartCol, (int)chunkStartRow, nEndCol, tmpStartRow);
			}
			catch (ExcelWrapperException e)
			{
				if (e.InnerException != null)
				{
					Frontend.Infrastructure.DI.Container.Instance.Get<Frontend.Controls.WPF.ErrorPresenter>().PresentError("", e.Message, e.InnerException.Message);
				}
				else
				{
					Frontend.Infrastructure.DI.Container.Instance.Get<Frontend.Controls.WPF.ErrorPresenter>().PresentError("", e.Message, "");
				}
				EndImport(false);
				return;
			}
			nExtractedRows = RT.ALen(aExtractedRows);
			for (dwGet = 1; dwGet <= nExtractedRows; dwGet++)
			{
				// Checked before each row, so cancelling stops at the next row and rolls back
				// everything imported so far.
				if (!lInProgress)
				{
					// abort if user clicks the cancel button
					EndImport(false);
					return;
				}

				// The logger counts rows as well as moving the progress bar, so messages carry the
				// Excel row number.
				oProg.Position = oLogger.NextRow();
				// import row for import row
				if (!ImportRow((__Array)__Usual.ToObject(aExtractedRows[(int)dwGet - 1]), aAttribs))
				{
					oLogger.LogErr(Language.GetLang("LANG_UNABLE_TO_IMPORT_OR_UPDATE_ROW"));
					EndImport(false);
					return;
				}
			}
			// Rows that follow a chunk are read even if the chunk returned fewer rows.
			chunkStartRow += uChunkSize;
		}

		// Call Post Import Method
		if (!AfterImport())
		{
			EndImport(false);
			return;
		}

		// Finished with all rows
		lCommitted = EndImport(true);
		// Subclasses learn whether the transaction was committed.
		NotifyImportDone(lCommitted);

		// The dialog closes only on an error-free import, leaving it open to correct errors.
		if (oLogger.NoErrors == 0)
		{
			this.EndDialog(1);
		}
	}

	/// <summary>
	/// Returning false stops the import and rolls it back, so a subclass that imports rows must
	/// override this.
	/// </summary>
	public virtual bool ImportRow(__Array aRow, __Array aAttribs)
	{
		return false; // Should never be called
	}

	/// <summary>
	/// Lets a subclass add settings below the start row before the attribute rows are drawn.
	/// </summary>
	public virtual void AddExtraSettings(DynamicGUIDrawer oDrawer)
	{
		// ignore by default
	}

	// Callback to allow returning custom logger for ProcessLoggers
	protected virtual MsgLoggerShowsMessagesBase CreateMsgLogger()
	{
		return new MsgLogger();
	}

	/// <summary>
	/// A new sheet in the sheet list is made active in Excel and its headers are read again.
	/// </summary>
	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		__Usual oControlEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		try
		{
			ComboBox oSheets = (ComboBox)(object)oGESheets.Control;

			if (__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oControlEvent), "Control")) == oSheets && oExcelReader != null)
			{
				// Change of sheet in Excel
				oExcelReader.SetActiveSheet(oSheets.CurrentItem);

				ReadSheet();
			}
		}
		catch (ExcelWrapperException e)
		{
			oExcelReader.Quit();
			string cMessage = "";
			// The inner message is shown only when it is itself an Excel wrapper error; otherwise
			// the outer one is.
			if (e.InnerException != null && RT.IsInstanceOf(e.InnerException, "ExcelWrapperException"))
			{
				cMessage = e.InnerException.Message;
			}
			else
			{
				cMessage = e.Message;
			}
			System.Windows.MessageBox.Show(cMessage, Language.GetLang("LANG_ERROR"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
		}

		return __Usual._NIL;
	}

	public virtual void NotifyImportDone(bool lCommitted)
	{
	}

	/// <summary>
	/// Quits the Excel reader if one is open.
	/// </summary>
	public virtual void Quit(params __Usual[] args)
	{
		if (oExcelReader != null)
		{
			oExcelReader.Quit();
		}
	}

	/// <summary>
	/// Opens the file, fills the sheet list with the workbook's sheets, selects the active sheet,
	/// reads its headers and enables start. If Start returns false, the previous file name and
	/// sheet list stay as they were.
	/// </summary>
	public void SetFile(string cFileName)
	{
		ComboBox oSheets = (ComboBox)(object)oGESheets.Control;

		if (oExcelReader != null)
		{
			oExcelReader.Quit();
		}

		// Open the Excel document
		oExcelReader = new ExcelReader(cFileName);
		try
		{
			if (oExcelReader.Start())
			{
				// Update the button
				oFileGE.SetMethodResult(cFileName, "");
				cChosenFileName = cFileName;

				// Fill with actual sheets
				oSheets.FillUsing(oExcelReader.Sheets);

				oSheets.CurrentItem = oExcelReader.GetActiveSheetName();

				// Reading the sheet relies on the file name just stored, as EditFocusChange checks
				// it.
				ReadSheet();

				oStartStopButton.Enable();
			}
		}
		catch (ExcelWrapperException e)
		{
			oExcelReader.Quit();
			string cMessage = "";
			if (e.InnerException != null && RT.IsInstanceOf(e.InnerException, "ExcelWrapperException"))
			{
				cMessage = e.InnerException.Message;
			}
			else
			{
				cMessage = e.Message;
			}
			System.Windows.MessageBox.Show(cMessage, Language.GetLang("LANG_ERROR"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
		}
	}

	/// <summary>
	/// Guesses the header row as the first of rows 1 to 10 whose columns A and B both hold values,
	/// matches it, and moves the start row below it. If no such row exists, nothing is matched.
	/// </summary>
	public virtual void FindMatchingHeaders()
	{
		for (int nRow = 1; nRow <= 10; nRow++)
		{
			__Array aHeaderValues = oExcelReader.ReadRow(nRow, 1, 2);
			if (!RT.Empty(aHeaderValues) && !RT.Empty(aHeaderValues[0]) && !RT.Empty(aHeaderValues[1]))
			{
				FindMatchingHeaders(nRow, true);
				break; // don't need to try more rows if one found with data
			}
		}
		// The dynamic field button is refreshed and enabled even when no header row was found.
		if (oDynamicFieldButton != null)
		{
			UpdateDynamicFieldButtonHyperLabel();
			oDynamicFieldButton.Enable();
		}
	}

	protected virtual void HandleDynDataAttributesCreated()
	{
	}

	/// <summary>
	/// Clears each attribute row: an optional attribute is unchecked and its column cleared and
	/// disabled, while a mandatory one only loses its column.
	/// </summary>
	private void ClearGUIElements()
	{
		__Array aElements = oGUIElementCollection.GUIElements;
		int nCount = (int)RT.ALen(aElements);
		__Array aElement;
		for (int uRec = 1; uRec <= nCount; uRec++)
		{
			aElement = (__Array)__Usual.ToObject(aElements[uRec - 1]);
			// Only rows of label, check box and column field are touched.
			if (RT.ALen(aElement) == 3)
			{
				GUIElementLogical oCheck = (GUIElementLogical)__Usual.ToObject(aElement[1]);
				GUIElementText oText = (GUIElementText)__Usual.ToObject(aElement[2]);
				if (RT.Empty(oCheck.DefaultEnableVal))
				{
					oCheck.Value = false;
					oText.Value = string.Empty;
					oText.Disable();
				}
				else
				{
					oText.Value = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Normalizes one column, given as a 1-based number, in each of the header rows.
	/// </summary>
	private void ConvertNullToEmptyString(__Array aHeaderValues, int nColumn)
	{
		for (int i = 1; i <= RT.ALen(aHeaderValues); i++)
		{
			__Array oHeaders = (__Array)__Usual.ToObject(aHeaderValues[i - 1]);
			if (RT.Empty(oHeaders[nColumn - 1]))
			{
				oHeaders[nColumn - 1] = string.Empty;
			}
			else
			{
				oHeaders[nColumn - 1] = FixHeaderValue(oHeaders[nColumn - 1]);
			}
		}
	}

	/// <summary>
	/// Counts fixed and dynamic matches for one header row or for four header rows, so both
	/// readings can be compared.
	/// </summary>
	private int CountMatchingHeaders(__Array aHeaderValues)
	{
		int nCount;

		// Four-row headers come as an array of row arrays; fixed attributes are matched against
		// the last one, which is nearest the data.
		if (RT.IsArray(aHeaderValues[0])) // Multirow Headers
		{
			nCount = FindCommonAttributeMatches((__Array)__Usual.ToObject(aHeaderValues[3]), false);
			nCount += FindDynamicAttributeMatchesMultiRow(aHeaderValues, false);
		}
		else
		{
			nCount = FindCommonAttributeMatches(aHeaderValues, false);
			nCount += FindDynamicAttributeMatches(aHeaderValues, false);
		}

		return nCount;
	}

	/// <summary>
	/// Compares each attribute label, in upper case with colons removed, to every header. When
	/// saving, it writes the header's column letter into the field, so a label matched by the third
	/// header gets column C.
	/// </summary>
	private int FindCommonAttributeMatches(__Array aExcelHeaderValues, bool lSaveMatchedAttributes)
	{
		int nGE, nHeader;
		__Array aGEs;
		__Array aGE;
		GUIElementFixedText oThisGE;
		GUIElementLogical oCheck;
		string cThisGE = "";
		int nMatchCount = 0;

		aGEs = oGUIElementCollection.GUIElements;

		for (nGE = 1; nGE <= RT.ALen(aGEs); nGE++)
		{
			aGE = (__Array)__Usual.ToObject(aGEs[nGE - 1]);
			oThisGE = (GUIElementFixedText)__Usual.ToObject(aGE[0]);
			cThisGE = Core.Upper(Core.AllTrim(RT.StrTran(oThisGE.Value, ":", "")));
			for (nHeader = 1; nHeader <= RT.ALen(aExcelHeaderValues); nHeader++)
			{
				// Headers were put in the same form by FixHeaderValue, so the comparison is exact.
				if (aExcelHeaderValues[nHeader - 1] == cThisGE)
				{
					nMatchCount++; // Do not stop on first, so we can get any double usage
					if (lSaveMatchedAttributes)
					{
						((GUIElementText)__Usual.ToObject(aGE[2])).Control.Value = ExcelUtils.ColumnAddressFromNumber(nHeader); // Set GE to the matching letter
						// Only enabled boxes are ticked, and only when lEnableMatchedFields is
						// set.
						if (lEnableMatchedFields && RT.IsInstanceOfUsual(aGE[1], "GUIElementLogical"))
						{
							oCheck = (GUIElementLogical)__Usual.ToObject(aGE[1]);
							if (oCheck.Enabled)
							{
								// we wouldn't want to check found headers that are disabled
								oCheck.Control.Value = true;
								oCheck.EnableDisableChildren(); // to make sure children get enabled in case we want to import them
							}
						}
					}
				}
			}
		}

		return nMatchCount;
	}

	// return count of matching headers/labels
	private int FindDynamicAttributeMatches(__Array aHeaderValues, bool lSaveMatchedAttributes)
	{
		string cHeader = "";
		int nHeaderPos, nWindowHeaders;
		DynamicImportAttribute oDynamicAttribute;
		int nMatchCount = 0;

		// Without dynamic attributes, or with no headers, there is nothing to match.
		if (RT.Empty(aDynDataAttributes))
		{
			return 0;
		}

		// If no headers, exit
		nWindowHeaders = (int)RT.ALen(aHeaderValues);
		if (nWindowHeaders == 0)
		{
			return 0;
		}

		for (nHeaderPos = 1; nHeaderPos <= nWindowHeaders; nHeaderPos++)
		{
			// Structure is "LABEL"
			cHeader = (string)aHeaderValues[nHeaderPos - 1];
			if (RT.Empty(cHeader))
			{
				continue;
			}

			// Find the match and set up custom attributes
			cHeader = Core.AllTrim(cHeader);
			// Labels that appear more than once map to null and are not counted or set.
			if (oDynDataAttributeMap.ContainsKey(cHeader))
			{
				oDynamicAttribute = oDynDataAttributeMap[cHeader];
				if (oDynamicAttribute != null)
				{
					nMatchCount++;
					if (lSaveMatchedAttributes)
					{
						oDynamicAttribute.IncludeInImport = true;
						// The header's 1-based position becomes the column letter, so position 2
						// gives B.
						oDynamicAttribute.DataCol = ExcelUtils.ColumnAddressFromNumber(nHeaderPos);
					}
				}
			}
		}

		return nMatchCount;
	}

	/// <summary>
	/// Joins the four header rows of each column into one key and looks it up in the dynamic
	/// attribute map, setting the column when saving.
	/// </summary>
	private int FindDynamicAttributeMatchesMultiRow(__Array aHeaderValues, bool lSaveMatchedAttributes)
	{
		string cHeader, cHeader1 = "", cHeader2 = "", cHeader3 = "", cHeaderKey = "";
		uint nHeaderPos, nWindowHeaders;
		DynamicImportAttribute oDynamicAttribute;
		int nMatchCount;

		if (RT.Empty(aDynDataAttributes))
		{
			return 0;
		}

		// Find the match and set up custom attributes
		nWindowHeaders = RT.ALen((__Array)__Usual.ToObject(aHeaderValues[0]));
		// The column count is taken from the first row, so all four rows must be at least that
		// long.
		if (nWindowHeaders == 0)
		{
			return 0;
		}

		nMatchCount = 0;
		for (nHeaderPos = 1; nHeaderPos <= nWindowHeaders; nHeaderPos++)
		{
			// Structure is "Parentgroup/Group:Label-Input"
			cHeader = (string)((__Array)__Usual.ToObject(aHeaderValues[0]))[(int)nHeaderPos - 1];
			cHeader3 = (string)((__Array)__Usual.ToObject(aHeaderValues[1]))[(int)nHeaderPos - 1];
			cHeader2 = (string)((__Array)__Usual.ToObject(aHeaderValues[2]))[(int)nHeaderPos - 1];
			cHeader1 = (string)((__Array)__Usual.ToObject(aHeaderValues[3]))[(int)nHeaderPos - 1];

			// The row at index 0 is the outer level, then index 1 and index 2, with index 3
			// nearest the data. Empty parts are left out, as in the keys of LoadDynDataAttributeMap.
			cHeaderKey = JoinLabels(cHeader, cHeader3, cHeader2, cHeader1);
			// Rows "P", "G", "" and "F" give the key "P - G - F"; a null entry means the key is
			// used by more than one attribute.
			if (oDynDataAttributeMap.ContainsKey(cHeaderKey))
			{
				oDynamicAttribute = oDynDataAttributeMap[cHeaderKey];
				if (oDynamicAttribute != null)
				{
					nMatchCount++;
					if (lSaveMatchedAttributes)
					{
						oDynamicAttribute.IncludeInImport = true;
						oDynamicAttribute.DataCol = ExcelUtils.ColumnAddressFromNumber((int)nHeaderPos);
					}
				}
			}
		}

		return nMatchCount;
	}

	/// <summary>
	/// Matches attributes against one header row and against the four rows ending there, keeping
	/// the reading with more matches; ties go to the single row.
	/// </summary>
	private void FindMatchingHeaders(int nLastHeaderRow, bool lRowIsGuessed)
	{
		// The wait cursor is reset at the end, after both readings are compared.
		Lib.ShowWaitCursor();
		ClearGUIElements();

		// refresh dynamic attribute matching
		if (oWindowCache != null)
		{
			if (RT.Empty(aDynDataAttributes))
			{
				aDynDataAttributes = DynamicImportAttributeBuilder.Build(oWindowCache, oFieldDataManager, oProject);
				HandleDynDataAttributesCreated();

				if (!lDynDataAttributeMapLoaded)
				{
					LoadDynDataAttributeMap();
					lDynDataAttributeMapLoaded = true;
				}
			}
			else
			{
				ClearDynamicAttributeMatches();
			}
		}

		SingleLineEdit inputControl;

		// The row is normalized before counting, as the match code expects upper case without
		// colons.
		__Array aHeaderValues = oExcelReader.ReadRow(nLastHeaderRow);

		// Empty or remove all ":"
		FixHeaderValues(aHeaderValues);

		// With 3 matches on the single row and 5 on the four rows, the four-row reading is kept.
		int nCountMatchingHeaderValues = CountMatchingHeaders(aHeaderValues);
		__Array aHeaderValues3 = null;
		int nMatchingHeaderValues3 = 0;
		// A header row below row 4 leaves no room for four rows, so only the single row is
		// counted.
		if (nLastHeaderRow >= 4) // we need at least four rows on Excel
		{
			aHeaderValues3 = oExcelReader.ReadRows(nLastHeaderRow - 3, nLastHeaderRow);
			// Cells merged across columns take the value of their left neighbour, so a group label
			// spanning columns reaches each of them.
			UnMergeHeaders(aHeaderValues3, nLastHeaderRow - 3);
			nMatchingHeaderValues3 = CountMatchingHeaders(aHeaderValues3);
		}

		// Counting does not save, so the matches are written only for the chosen reading.
		if (nCountMatchingHeaderValues >= nMatchingHeaderValues3)
		{
			aExcelHeaderValues = aHeaderValues;
		}
		else
		{
			aExcelHeaderValues = aHeaderValues3;
		}

		SetMatchingHeaders(aExcelHeaderValues);

		if (lRowIsGuessed)
		{
			// Both flags are raised while the start row is written, so any focus change it
			// triggers neither asks nor matches again.
			lPreventFindingMatchingHeaders = true;
			lReadingSheet = true;
			inputControl = (SingleLineEdit)(object)oStartRowGE.Control;
			inputControl.Value = nLastHeaderRow + 1;
			cStartRowNumber = (string)inputControl.TextValue;
			lReadingSheet = false;
			lPreventFindingMatchingHeaders = false;
		}
		Lib.ShowNormalCursor();
	}

	/// <summary>
	/// Turns a cell value into a header key: text, colons removed, "&amp;" doubled, trimmed and in
	/// upper case, so "Name:" becomes "NAME".
	/// </summary>
	private string FixHeaderValue(__Usual uValue)
	{
		string cValue = "";

		cValue = Lib.FromDBToString(uValue);
		cValue = RT.StrTran(cValue, ":", "");
		cValue = RT.StrTran(cValue, "&", "&&");
		return Core.Upper(Core.AllTrim(cValue));
	}

	private void FixHeaderValues(__Array aHeaderValues)
	{
		// Empty cells become empty strings, so every element is text for the comparisons.
		for (int uHeader = 1; uHeader <= RT.ALen(aHeaderValues); uHeader++)
		{
			// replace nils with empty strings
			// replace string with string not containing ':'
			if (RT.Empty(aHeaderValues[uHeader - 1]))
			{
				aHeaderValues[uHeader - 1] = string.Empty;
			}
			else
			{
				aHeaderValues[uHeader - 1] = FixHeaderValue(aHeaderValues[uHeader - 1]);
			}
		}
	}

	/// <summary>
	/// Builds the dynamic field button's label from the dynamic data name and the count of included
	/// dynamic attributes out of all of them, for example 3 of 10.
	/// </summary>
	private HyperLabel GenerateDynamicFieldButtonHyperLabel()
	{
		int nDataIndex;
		int nIncludeCount = 0;
		int nTotalCount = 0;

		if (!RT.Empty(aDynDataAttributes))
		{
			nTotalCount = (int)RT.ALen(aDynDataAttributes);
			for (nDataIndex = 1; nDataIndex <= nTotalCount; nDataIndex++)
			{
				if (((DynamicImportAttribute)__Usual.ToObject(aDynDataAttributes[nDataIndex - 1])).IncludeInImport)
				{
					nIncludeCount++;
				}
			}
		}

		// The label's symbol names OpenDynamicImportAttributeDialog as the button's action.
		return new HyperLabel(new __Symbol("OPENDYNAMICIMPORTATTRIBUTEDIALOG"), cDynDataName + "  " + string.Format(Language.GetLang("LANG_MATCHING_DYNAMIC_FIELD_COUNT"), nIncludeCount, nTotalCount));
	}

	// Labels to be compared for import headers - not for display
	/// <summary>
	/// Joins the labels with " - " after the first, leaving out the empty ones: the key of the
	/// dynamic attribute map and of the header rows that are looked up in it.
	/// </summary>
	private static string JoinLabels(string cFirst, params string[] aLabels)
	{
		// JoinLabels("", "G", "", "F") gives "G - F": no separator before the first part that is
		// not empty.
		string cKey = cFirst;
		foreach (string cLabel in aLabels)
		{
			if (!RT.Empty(cLabel))
			{
				if (!RT.Empty(cKey))
				{
					cKey += " - ";
				}
				cKey += cLabel;
			}
		}
		return cKey;
	}

	/// <summary>
	/// Maps each dynamic attribute's compound label, in upper case, to the attribute; a label found
	/// twice maps to null so it is never matched.
	/// </summary>
	private void LoadDynDataAttributeMap()
	{
		int imax, i;
		DynamicImportAttribute oAttrib;
		Domain.DynGui.FlagCache oFlag;
		Domain.DynGui.GroupCache oGroup;
		Domain.DynGui.GroupElementCache oGroupEl;
		Domain.DynGui.FieldCache oField;

		string cParentGrpLabel = "";
		string cGroupLabel = "";
		string cGroupElementLabel = "";
		string cFieldLabel = "";
		string cCompoundLabel = "";

		imax = (int)RT.ALen(aDynDataAttributes);
		for (i = 1; i <= imax; i++)
		{
			oAttrib = (DynamicImportAttribute)__Usual.ToObject(aDynDataAttributes[i - 1]);
			// The flag, group, group element and field levels give the four parts of the key,
			// outermost first.
			oFlag = oAttrib.FieldCache.GroupElement.Group.Flag;
			oGroup = oAttrib.FieldCache.GroupElement.Group;
			oGroupEl = oAttrib.FieldCache.GroupElement;
			oField = oAttrib.FieldCache;

			// the matcher function apparently can't handle happyspace and colons so we replace them...
			cParentGrpLabel = RT.StrTran(Core.AllTrim(oFlag.Label), ":", "");
			// Colons are removed as they are in the Excel headers.
			cGroupLabel = RT.StrTran(Core.AllTrim(oGroup.Label), ":", "");
			cGroupElementLabel = RT.StrTran(Core.AllTrim(oGroupEl.Label), ":", "");
			cFieldLabel = RT.StrTran(Core.AllTrim(oField.LabelWithPostfix), ":", "");

			// This builds "FLAG - GROUP - ELEMENT - FIELD" and leaves out empty parts, for example
			// "P - G - E - F" or "P - F". FindDynamicAttributeMatchesMultiRow joins the header rows
			// with the same JoinLabels, or lookups would miss.
			cCompoundLabel = JoinLabels(cParentGrpLabel, cGroupLabel, cGroupElementLabel, cFieldLabel);

			// make it all uppercase so compare can be performed without reliance on char case
			// excel file columns are reduced to uppercase
			// before comparing. Compatible with newly configured heading matching as well.
			cCompoundLabel = cCompoundLabel.ToUpper();

			// A third use of a label finds null already stored and leaves it null.
			if (oDynDataAttributeMap.ContainsKey(cCompoundLabel))
			{
				if (oDynDataAttributeMap[cCompoundLabel] != null)
				{
					oDynDataAttributeMap.Remove(cCompoundLabel);
					oDynDataAttributeMap.Add(cCompoundLabel, null);
				}
			}
			else
			{
				oDynDataAttributeMap.Add(cCompoundLabel, oAttrib);
			}
		}
	}

	/// <summary>
	/// Saves the matches for the chosen reading, handling four-row headers in the same way as
	/// CountMatchingHeaders.
	/// </summary>
	private void SetMatchingHeaders(__Array aHeaderValues)
	{
		if (RT.IsArray(aHeaderValues[0])) // Multirow Headers
		{
			FindCommonAttributeMatches((__Array)__Usual.ToObject(aHeaderValues[3]), true);
			FindDynamicAttributeMatchesMultiRow(aHeaderValues, true);
			return;
		}
		FindCommonAttributeMatches(aHeaderValues, true);
		FindDynamicAttributeMatches(aHeaderValues, true);
	}

	private void UnMergeHeaders(__Array aHeaderValues, int nFirstHeaderRow)
	{
		// The top row decides which columns may be merged with their left neighbour.
		__Array aPGs = (__Array)__Usual.ToObject(aHeaderValues[0]);
		__Array aHeaders;
		// Construct 4 header-rows
		for (int columnRow = 1; columnRow <= RT.ALen((__Array)__Usual.ToObject(aHeaderValues[0])); columnRow++)
		{
			// Column A and columns with a top label are only normalized; other columns check each
			// row for a merge.
			if (columnRow == 1 || !RT.Empty(aPGs[columnRow - 1]))
			{
				ConvertNullToEmptyString(aHeaderValues, columnRow);
			}
			else
			{
				for (int rowHeader = 1; rowHeader <= RT.ALen(aHeaderValues); rowHeader++)
				{
					aHeaders = (__Array)__Usual.ToObject(aHeaderValues[rowHeader - 1]);
					// Merge checks use the sheet row, so the second header row of a block starting
					// at row 3 is row 4.
					if (oExcelReader.IsCellsInRangeMerged(nFirstHeaderRow + rowHeader - 1, columnRow - 1, columnRow)) // Check if left-right is merged
					{
						// The left column is handled first, so the copied value is already
						// normalized.
						aHeaders[columnRow - 1] = aHeaders[columnRow - 2]; // Take header-row from left it that is the case
					}
					else if (RT.Empty(aHeaders[columnRow - 1]))
					{
						aHeaders[columnRow - 1] = string.Empty;
					}
					else
					{
						aHeaders[columnRow - 1] = FixHeaderValue(aHeaders[columnRow - 1]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Relabels the dynamic field button and resizes it to its text, keeping it left of the
	/// start/stop button.
	/// </summary>
	private void UpdateDynamicFieldButtonHyperLabel()
	{
		HyperLabel oHyperLabel = GenerateDynamicFieldButtonHyperLabel();
		oDynamicFieldButton.HyperLabel = new __Usual(oHyperLabel);

		Dimension aPushSize = (Dimension)__Usual.ToObject(this.SizeText(oHyperLabel.AsString()));
		// 20 pixels are added to the text width; with text 180 wide the button is 200 wide.
		aPushSize.Width = aPushSize.Width + 20;
		aPushSize.Height = 20;

		oDynamicFieldButton.Size = new __Usual(aPushSize);
		// The button ends 5 pixels left of the start/stop button and keeps its height on the
		// dialog.
		oDynamicFieldButton.Origin = new __Usual(new Point(
			RT.IVarGet(__Usual.ToObject(oStartStopButton.Origin), "X") - 5 - aPushSize.Width,
			RT.IVarGet(__Usual.ToObject(oDynamicFieldButton.Origin), "Y")));
	}
}
