/*
 * Property panes and a picker dialog for a layout editor that edits flags, their groups, group
 * elements and fields. Each pane constructor binds input controls to properties of the edited
 * record through the inherited container, adds rows to a drawer and then calls _DrawElements,
 * which also sizes the scroll bars. Load overrides repair a field's kind number before the base
 * load fills the controls. Save overrides check their input before the base save, and
 * TabEditorWindowNew.Save then asks the owner to refresh the current item. The enable-by rows open
 * EnableByWindow, whose chosen text field is stored on the field as three number pieces.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using Desktop.Common.DynGui.Manager;
using Desktop.Common.DynGui;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using System.Collections;
using XSharp;
using XSharp.Internal;
using Domain.DynGui;
using VO;
using Languages;
using Desktop.Common;
using Desktop.Common.Dialogs.Legacy.Implementation;
using _Fab_PaintLib3_Control;
using static XSharp.RT.Functions;

public class FlatDynamicTabWindowEditor:DynamicTabWindowEditor
{
    public FlatDynamicTabWindowEditor(IntPtr oOwner, Project oProject, DynamicCacheManager oCacheManager):
    base(oOwner, oProject, oCacheManager)
    {
    }
	/// <summary>
	/// Rebuilds the preview pane for the current flag and does nothing when there is none. The new
	/// window gets this editor, the project and a one-element array holding the flag. It is stored
	/// in oPreviewWindow, placed in client pane 3, shown, and only then asked to draw its controls.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public override void RefreshTab(params __Usual[] args) {
		FlagCache oCurrentFlag;
		oCurrentFlag = CurrentFlag;
		if (! Empty(oCurrentFlag))
		{
			FlatFlagPreviewWindow oFlatPreviewWindow = new FlatFlagPreviewWindow(new __Usual[]{this, oProject, new __Array(new __Usual[]{new __Usual(oCurrentFlag)})});
			oPreviewWindow = oFlatPreviewWindow;
			SetPaneClient(oPreviewWindow, 3);
			oPreviewWindow.Show();
			oFlatPreviewWindow.DrawControls(0);
		}
		return;
	}
}
	
public class ButtonFieldPropertyWindow:FieldEditorPropWindow
{
	/// <summary>The button field's pane: the common field rows and the button's caption.</summary>
	public ButtonFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		// The caption row edits GuiText, and the kind combo box offers 0 and 1, bound to
		// GuiNumber.
		oDrawer.Add(Language.GetLang("LANG_CAPTION"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("GuiText")));
		oDrawer.Add(Language.GetLang("LANG_TYPE"), oContainer.bind(new GUIElementComboBox(new __Array(new __Usual[] { new __Array(new __Usual[] { "0", 0 }), new __Array(new __Usual[] { "1", 1 }) }), 4), new __Symbol("Value"), new __Symbol("GuiNumber")));
		_DrawElements(oDrawer);
	}

	/// <summary>
	/// Any GuiNumber other than 0 or 1 is reset to 0 before base.Load, so the bound combo box,
	/// which lists only those two values, receives one it offers. An empty record returns false
	/// without loading.
	/// </summary>
	public override bool Load(DBRecord oItem, bool lForceReload)	{
		if (  Empty(oItem) )
		{
			return false;
		}
		
		FieldCache oFC;
		oFC = ((CacheAsDBRecord)oItem).FieldCache;
	

		
		if(oFC.GuiNumber != 0 && oFC.GuiNumber != 1 ){
			oFC.GuiNumber = 0;
		}
		
		return base.Load(oItem, lForceReload);

	}
}

public class DescFieldPropertyWindow:FieldEditorPropWindow
{
	/// <summary>The description (label text) field's pane: the common field rows and its kind (0 or 1).</summary>
	public DescFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		oDrawer.Add(Language.GetLang("LANG_TYPE"), oContainer.bind(new GUIElementComboBox(new __Array(new __Usual[] { new __Array(new __Usual[] { "0", 0 }), new __Array(new __Usual[] { "1", 1 }) }), 4), new __Symbol("Value"), new __Symbol("GuiNumber")));
		_DrawElements(oDrawer);
	}

	/// <summary>
	/// Same repair as the button pane, but an unlisted GuiNumber becomes 1 instead of 0.
	/// </summary>
	public override bool Load(DBRecord oItem, bool lForceReload)	{
		if (  Empty(oItem) )
		{
			return false;
		}
		
		FieldCache oFC;
		oFC = ((CacheAsDBRecord)oItem).FieldCache;
	

		
		if(oFC.GuiNumber != 1 && oFC.GuiNumber != 0 ){
			oFC.GuiNumber = 1;
		}
		
		return base.Load(oItem, lForceReload);

	}
}

public class EnableByWindow:DialogWindow
{
	/// <summary>
	/// Tree of the flag's groups, group elements and text fields, filled by FillTreeView.
	/// </summary>
	protected Explorer_TreeView oTreeView;
	protected FlagCache oFlag;
 
	/// <summary>
	/// Set by OK and read by Element; null after a cancel or when the chosen node is not deep
	/// enough.
	/// </summary>
	protected TreeViewItem oSelectedItem;

	/// <summary>EnableByWindow(oOwner): a modal choice of the text field that enables another one, in a tree of the flag.</summary>
	public EnableByWindow(VO.Window oOwner) : base(oOwner, "IDD_DEFDLG", true)
	{
		this.Caption = Language.GetLang("LANG_ENABLED_BY");
		this.Size = new Dimension(400, 500);
		oTreeView = new Explorer_TreeView(this, 100, new VO.Point(10, 50), new Dimension(370, 400));
		oTreeView.Show();
		new PushButton(this, 101, new VO.Point(200, 10), new Dimension(80, 24), "OK").Show();
		new PushButton(this, 102, new VO.Point(290, 10), new Dimension(90, 24), "Cancel").Show();
	}

	/// <summary>
	/// Splits the selected node's value with 1-based SubStr, assuming two-character numbers after a
	/// two-character flag number. For example, "01020304" gives {"04","03","02"}, that is field,
	/// group element and group number, in the order EnableBy compares them. With no selection it
	/// returns an empty array.
	/// </summary>
	public virtual string[] Element
	{
		get
		{
			string cId = "";
			if ( Empty( oSelectedItem ) )
			{
				return new string[0];
			} 
			cId = (string) oSelectedItem.Value;

			string[] aElement = new string[3];
			aElement[0] = SubStr( cId , 7 , 2 );
			aElement[1] = SubStr( cId , 5 , 2 );
			aElement[2] = SubStr( cId , 3 , 2 );
			return aElement;
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void Cancel(params __Usual[] args)
	{
		// Result 0 means EnableBy ignores the dialog.
		EndDialog( 0 );
	}

	/// <summary>
	/// Builds the tree as flag, then groups, then group elements, then text fields. Every node gets
	/// a unique symbol from the running counter iTmp. A field node's value joins the flag, group,
	/// element and field numbers, which Element later takes apart. Deleted items and non-text
	/// fields are skipped. An element without a text field is removed again, and so is a group in
	/// which no element kept one. With an empty flag or field the tree stays empty, but this.oFlag
	/// is still set.
	/// </summary>
	public virtual void FillTreeView(FlagCache oFlag, FieldCache oCurrentFC)
	{
		TreeViewItem oFlagLabel;
		TreeViewItem oTopLevel;
		string cTitle = "";
		int x = 0;
		int y = 0;
		int iTmp = 0;
		__Symbol oTreeItemToSearch = default;
		__Symbol oSymCol;
		__Symbol oSymGrp;
		__Symbol oSymAdd;
		bool lHasVisibleChild;
		bool lFirstEnabled;
		
		lFirstEnabled = false;
		
		this.oFlag = oFlag;

		
		if (Empty( oFlag ) || Empty( oCurrentFC ))
		{
			return;
		}
		
		__Symbol oSymRoot;
		oSymRoot = String2Symbol("top");
		// The flag's root node under the symbol "top", whose value is "0".
		oFlagLabel = new TreeViewItem(oSymRoot, this.oFlag.Name, "0" );
		
		oTreeView.AddItem( String2Symbol("root"), oFlagLabel );
		foreach (IList<GroupCache> oCol in this.oFlag.Columns)
		{
			foreach (GroupCache oGrp in oCol)
			{
				if (! oGrp.IsDeleted)
				{
					cTitle = oGrp.Label;
					if (Empty( cTitle ))
					{
						// An unlabelled group is shown by its joined flag and group numbers.
						cTitle = oFlag.FlagNo + oGrp.GroupNo;
					}
					
					oSymGrp = String2Symbol(AsString(iTmp++));
					// x and y are never changed, so every group node's value is "0 0".
					oTopLevel = new TreeViewItem(oSymGrp, cTitle, AsString(x) + " " + AsString(y) );
					oTreeView.AddItem( oSymRoot, oTopLevel );
					// Reset for each group, so it records whether any element of this group kept a
					// text field.
					lFirstEnabled = false;
					
					foreach (GroupElementCache oGEC in oGrp.GroupElements)
					{
						if (! oGEC.IsDeleted)
						{
							oSymCol = String2Symbol(AsString(iTmp++));
							oTopLevel = new TreeViewItem(oSymCol, oGEC.Label, oFlag.FlagNo + oGrp.GroupNo + oGEC.GroupElementNo );
							oTreeView.AddItem( oSymGrp, oTopLevel );
							lHasVisibleChild = false;
							
							foreach (FieldCache oFC in oGEC.Fields)
							{
								if (! oFC.IsDeleted && oFC.Type == Infrastructure.FieldDataType.Text)
								{
									lHasVisibleChild = true;
									lFirstEnabled = true;

									oSymAdd = String2Symbol(AsString(iTmp++));
									oTopLevel = new TreeViewItem( oSymAdd , oFC.Label, oFlag.FlagNo + oGrp.GroupNo + oGEC.GroupElementNo + oFC.FieldNo );
									
									oTreeView.AddItem( oSymCol, oTopLevel );

									// Matches on flag, group and element only, so the node
									// preselected at the end is the last text field in the current
									// field's own group element. This may be the field itself.
									if (oFC.FlagNo == oCurrentFC.FlagNo &&
										oFC.GroupNo == oCurrentFC.GroupNo &&
										oFC.GroupElementNo == oCurrentFC.GroupElementNo)
									{
										oTreeItemToSearch = oSymAdd;
									}
								}
							}

							if (! lHasVisibleChild)
							{
								oTreeView.DeleteItem( oSymCol );
							}
						}
					}

					if (! lFirstEnabled)
					{
						oTreeView.DeleteItem( oSymGrp );
					}
				}
			}
		}
		oTreeView.Expand( oSymRoot );
		
		if (! Empty( oTreeItemToSearch ))
		{
			oTreeView.EnsureVisible( oTreeItemToSearch );
			oTreeView.SelectItem( oTreeItemToSearch );
		}

		return;
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void OK(params __Usual[] args)
	{
		TreeViewItem oTreeViewItem;

		// The selection is stored first, so Element can read it after the dialog closes.
		oSelectedItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());
		oTreeViewItem = oSelectedItem;
		if (Empty( oTreeViewItem ))
		{
			return;
		}
		

		// Walks up at most three parents. A field node has element, group and flag-root ancestors
		// and passes. A shallower node runs out of parents, so the selection is cleared and
		// Element yields an empty array. The dialog still ends with 1, but EnableBy ignores the
		// empty result.
		for (int i = 1; i <= 3; i++)
		{
			TreeViewItem oTreeParent;

			oTreeParent = (TreeViewItem)__Usual.ToObject(oTreeViewItem.Parent);
			if (Empty( oTreeParent ))
			{
				oSelectedItem = null;
				break;
			}
			oTreeViewItem = oTreeParent;
		}

		EndDialog( 1 );
	}
}

public class FieldEditorPropWindow:TabEditorWindowNew
{
	/// <summary>
	/// These four controls come from the drawer shared by all field panes, so every field pane
	/// works on the same common rows.
	/// </summary>
	protected GUIElement oEnableBy;
	protected GUIElement oWidth;
	protected GUIElement oHeight;
	protected GUIElement oFieldType;

	/// <summary>
	/// The pane of one field type: the common field rows of the drawer (bound in its container)
	/// followed by the rows the subclass adds before it draws.
	/// </summary>
	public FieldEditorPropWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject)
	{
		// The pane uses the drawer's container instead of the one its base constructor created, so
		// the common rows and the subclass rows are bound to the same record.
		oContainer = oDrawer.oContainer;
		oEnableBy = oDrawer.oEnableBy;
		oWidth = oDrawer.oWidth;
		oHeight = oDrawer.oHeight;
		oFieldType = oDrawer.oFieldType;
	}

	/// <summary>
	/// Removes the field's enable-by reference by storing an empty array and blanks the displayed
	/// text. It does nothing without a loaded record.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public virtual void ClearEnableBy(params __Usual[] args)
	{
		FieldCache oFC;

		if (Empty( oItem ))
		{
			return;
		}
		
		oFC = ((CacheAsDBRecord)oItem).FieldCache;
		
		oFC.EnabledDisabledBy = new string[0];
		oEnableBy.Control.TextValue = "";
	}

	/// <summary>
	/// Opens the picker on the owner's current flag and waits for it to close. The choice is stored
	/// only if OK returned a full three-part result. A field without its own field, element and
	/// group numbers, or a choice with an empty piece, gets the save-first message. Choosing the
	/// field itself gets its own message. In all three cases nothing is stored.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public virtual void EnableBy(params __Usual[] args)
	{
		string[] aElement;
		
		FieldCache oFC;
		
		if (Empty( oItem ))
		{
			return;
		}
		oFC = ((CacheAsDBRecord)oItem).FieldCache;
		FlagCache oFlag;
		// The flag is read from the owner's CurrentFlag property by name.
		oFlag = (FlagCache)__Usual.ToObject(IVarGet(__Usual.ToObject(Owner), "CurrentFlag"));
		EnableByWindow oEnableWindow;
		oEnableWindow = new EnableByWindow(this);
		
		oEnableWindow.FillTreeView(oFlag, oFC);
		oEnableWindow.Show(3);
					
		
		if (oEnableWindow.Result == 1)
		{
			aElement = oEnableWindow.Element;
			if (aElement != null && aElement.Length >= 3)
			{
				if (Empty(oFC.FieldNo) || Empty(oFC.GroupElement.GroupElementNo) || Empty(oFC.GroupElement.Group.GroupNo))
				{
					Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_SAVE_TO_DB_FIRST_CAPTION"), Languages.Language.GetLang("LANG_SAVE_TO_DB_FIRST_TEXT"), this);
					return;
				}
				
				if (Empty(aElement[0]) || Empty(aElement[1]) || Empty(aElement[2]))
				{
					Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_SAVE_TO_DB_FIRST_CAPTION"), Languages.Language.GetLang("LANG_SAVE_TO_DB_FIRST_TEXT"), this);
					return;
				}
				
				// Field, element and group numbers are compared, but the flag number is not,
				// because the tree holds only the current flag.
				if (aElement[0] == oFC.FieldNo && aElement[1] == oFC.GroupElement.GroupElementNo && aElement[2] == oFC.GroupElement.Group.GroupNo)
				{
					Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_SAME_FIELD_ENABLE_CAPTION"), Languages.Language.GetLang("LANG_SAME_FIELD_ENABLE_TEXT"), this);
					return;
				}

				oFC.EnabledDisabledBy = aElement;
				this.SetEnableByText( aElement);
			}
		}
		
		return;
	}

	[ClipperCallingConvention(new string[] { "oControlEvent" })]
	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		__Usual oControl;
		
		if (args == null || args.Length < 1)
		{
			oControl = __Usual._NIL;
		}
		else
		{
			oControl = args[0];
		}

		// Erst die Superklasse aufrufen, damit momentaner Inhalt in die interne Struktur gespeichert wird.
		base.ListBoxSelect(oControl);
		// The pane is saved on every list or combo selection, not only on a type change.
		this.Save();
		
		// When the field-type combo changed, the owner receives the edited cache through
		// SetCurrentWindow, and a field's GuiText is cleared so the text from the old type does
		// not carry over.
		if (IVarGet(__Usual.ToObject(oControl), "Control") == oFieldType.Control)
		{
			Send(Owner, "SetCurrentWindow", new __Usual(((CacheAsDBRecord) oItem).Cache));
			if (IsInstanceOf(((CacheAsDBRecord) oItem).Cache, "FieldCache"))
			{
				((CacheAsDBRecord)oItem).FieldCache.GuiText = "";
			}
		}

		return __Usual._NIL;
	}

	public override bool Load(DBRecord oItem, bool lForceReload)
	{
		if (! Empty(oItem))
		{
			FieldCache oFC;
			oFC = ((CacheAsDBRecord)oItem).FieldCache;
			if (base.Load(oItem, lForceReload))
			{
				// The enable-by text is not a bound row, so it is filled by hand after the base
				// load succeeds.
				SetEnableByText(oFC.EnabledDisabledBy);
				// Danach das Changed Flag zurücksetzen, da das Laden der ItemDetails nichts mit Speichern zu tun hat!
				lHasChanged = false;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Rebuilds the display string by prepending each piece in turn, so {"04","03","02"} becomes
	/// "020304". It then prepends the field's flag number, for example "01020304", which gives the
	/// same layout as the tree node's value. An empty array clears the field instead.
	/// </summary>
	public virtual void SetEnableByText(string[] aElement)
	{
		int i;
		string cText = "";

		if (Empty(aElement))
		{
			this.ClearEnableBy();
			return;
		}
		if (aElement != null && aElement.Length > 0)
		{
			for (i = 1; i <= aElement.Length; i++)
			{
				cText = aElement[i - 1] + cText;
			}
			if (!Empty(oItem))
			{
				cText = ((CacheAsDBRecord)oItem).FieldCache.FlagNo + cText;
			}
			oEnableBy.Control.TextValue = cText;
		}
		
		return;
	}
}

public class FlagEditorPropWindow:TabEditorWindowNew
{
	private GUIElementComboBox oPlacementControl;
	/// <summary>
	/// The placement choices, converted to the {text, key} arrays the combo box expects.
	/// </summary>
	private __Array aPlacementOptions;

	/// <summary>
	/// The flag (tab) pane: name, position and, where the layout places its flags, the placement
	/// chosen from the options ({text, key}) or typed in; a button shows the flag's preview.
	/// </summary>
	public FlagEditorPropWindow(object oOwner, Project oProject, bool lUsePlacement, __Array aPlacementOptions) : base(oOwner, oProject)
	{
		DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
		// The managers give each option as an object[] pair; the combo box takes {text, key} arrays.
		this.aPlacementOptions = new __Array(new __Usual[0]);
		foreach (__Usual uOption in aPlacementOptions)
		{
			// Only object[] options are converted; any other option is added unchanged.
			AAdd(this.aPlacementOptions, __Usual.ToObject(uOption) is object[] aPair ? new __Usual(Library_XSharp.Functions.ToVoArray(aPair)) : uOption);
		}
		oDrawer.Add(Language.GetLang("LANG_NAME"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Name")));
		oDrawer.Add(Language.GetLang("LANG_POSITION"), oContainer.bind(new GUIElementNumeric(3, 0), new __Symbol("Value"), new __Symbol("Position")));
		oDrawer.Add(Language.GetLang("LANG_TEMPLATE"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Template")));
		if (lUsePlacement)
		{
			// The placement row exists only when lUsePlacement is set. Save tests this control for
			// emptiness for the same reason.
			oPlacementControl = new GUIElementComboBox(this.aPlacementOptions, 6, new Dimension(250, 20), __Usual._NIL, false);
			oDrawer.Add(Language.GetLang("LANG_PLACEMENT"), oContainer.bind(oPlacementControl, new __Symbol("Value"), new __Symbol("Placement")));
		}
		// The preview button calls RefreshTab, which forwards the request to the owner.
		oDrawer.Add(new GUIElementButton("RefreshTab", 3, Language.GetLang("LANG_PREVIEW")));
		_DrawElements(oDrawer);
	}
	
	/// <summary>
	/// Takes the combo's current text before the base save and compares it with the control's
	/// TextValue afterwards. When they differ, that earlier text is written into Placement and the
	/// owner refreshes the item, so the placement keeps the text that was shown before the save.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public override bool Save(params __Usual[] args)
	{
		bool result;
		string cOldPlacement;
		
		cOldPlacement = "";
		if (! Empty(oPlacementControl))
		{
			cOldPlacement = (string)((_ComboBox)oPlacementControl.Control).CurrentText;
		}

		result = base.Save();
		
		if (! Empty(oPlacementControl) && cOldPlacement != ((_ComboBox)oPlacementControl.Control).TextValue)
		{
			IVarPut(oItem, "Placement", cOldPlacement);
			Send(Owner, "RefreshCurrentItem");
		}
		return result;
	}
}



public class GroupEditorPropWindow:TabEditorWindowNew
{
	private GUIElementNumeric oColumnPositionElem;

	/// <summary>The group pane: label, help text, column and row, frame and template.</summary>
	public GroupEditorPropWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
		oColumnPositionElem = new GUIElementNumeric(2, 0);
		oDrawer.Add(Language.GetLang("LANG_LABEL"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Label")));
		oDrawer.Add(Language.GetLang("LANG_HELP_TEXT"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("HelpText")));
		oDrawer.Add(Language.GetLang("LANG_COLUMN"), oContainer.bind(oColumnPositionElem, new __Symbol("Value"), new __Symbol("ColumnPosition")));
		oDrawer.Add(Language.GetLang("LANG_ROW"), oContainer.bind(new GUIElementNumeric(3, 0), new __Symbol("Value"), new __Symbol("RowPosition")));
		oDrawer.Add(Language.GetLang("LANG_FRAME"), oContainer.bind(new GUIElementLogical(), new __Symbol("Value"), new __Symbol("IsFramed")));
		oDrawer.Add(Language.GetLang("LANG_TEMPLATE"), oContainer.bind(new GUIElementText(new Dimension(250, 20)), new __Symbol("TextValue"), new __Symbol("Template")));
		_DrawElements(oDrawer);
	}

	[ClipperCallingConvention(new string[] { })]
	public override bool Save(params __Usual[] args)
	{
		// A column of 0 or less blocks the save. False is returned with no message, and nothing is
		// written.
		if (oColumnPositionElem.Value <= 0)
		{
			return false;
		}

		return base.Save();
	}
}

public class MultiLineFieldPropertyWindow:FieldEditorPropWindow
{
	/// <summary>The multi-line text field's pane: the common field rows, its kind (1 or 2) and default text.</summary>
	public MultiLineFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		// The multi-line field offers kinds 1 and 2; the default text is a 250-wide, 3-line box.
		oDrawer.Add(Language.GetLang("LANG_TYPE"), oContainer.bind(new GUIElementComboBox(new __Array(new __Usual[] { new __Array(new __Usual[] { "1", 1 }), new __Array(new __Usual[] { "2", 2 }) }), 4), new __Symbol("Value"), new __Symbol("GuiNumber")));
		oDrawer.Add(Language.GetLang("LANG_DEFAULT"), oContainer.bind(new GUIElementMultiLine(new __Array(new __Usual[] { 250, 3 }), 2), new __Symbol("TextValue"), new __Symbol("DefaultText")));
		_DrawElements(oDrawer);
	}
	public override bool Load(DBRecord oItem, bool lForceReload)
	{
		if (Empty(oItem))
		{
			return false;
		}

		FieldCache oFC;
		oFC = ((CacheAsDBRecord)oItem).FieldCache;
		// Any kind other than 1 or 2 becomes 2 before base.Load, so the combo box gets a listed
		// value.
		if (oFC.GuiNumber != 1 && oFC.GuiNumber != 2)
		{
			oFC.GuiNumber = 2;
		}

		return base.Load(oItem, lForceReload);
	}
}

public class NumericFieldPropertyWindow:FieldEditorPropWindow
{
	/// <summary>
	/// Kept as a field so Save can check the picture text before the base save writes it.
	/// </summary>
	protected GUIElementText oElem;

	/// <summary>
	/// The number field's pane: the common field rows, the number picture ({digits,decimals}), the
	/// default and the data type ({caption, id}) of aDataTypes.
	/// </summary>
	public NumericFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer, __Array aDataTypes) : base(oOwner, oProject, oDrawer)
	{
		oElem = new GUIElementText(new Dimension(100, 20));
		// The number picture is typed as text into GuiText and checked only on save.
		oDrawer.Add(Language.GetLang("LANG_FORMAT"), oContainer.bind(oElem, new __Symbol("TextValue"), new __Symbol("GuiText")));
		oDrawer.Add(Language.GetLang("LANG_DEFAULT"), oContainer.bind(new GUIElementNumeric(9, 2), new __Symbol("Value"), new __Symbol("DefaultNumber")));
		oDrawer.Add(Language.GetLang("LANG_DATA_TYPE"), oContainer.bind(new GUIElementComboBox(aDataTypes, 4, new Dimension(250, 20), __Usual._NIL, false), new __Symbol("Value"), new __Symbol("DataUnitType")));
		_DrawElements(oDrawer);
	}

	[ClipperCallingConvention(new string[] { })]
	public override bool Save(params __Usual[] args)
	{
		if (! NumericElementDefaultRules.IsNumericPictureValid((string)oElem.Control.TextValue))
		{
			Library_XSharp.Functions.ErrorMsgBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_INVALID_NUMMERICPICTURE"), this);
			return false;
		}

		return base.Save();
	}
}

public class RadioFieldPropertyWindow:FieldEditorPropWindow
{
	/// <summary>
	/// The choices box is not bound to the container; Load fills it and Save parses it back into
	/// DataEnum.
	/// </summary>
	protected GUIElementMultiLine oDCElems;

	/// <summary>
	/// The choice field's pane: the common field rows, its kind (1 to 7) and the choices, one a
	/// line ("value ==> label" for a pair), which Load and Save convert.
	/// </summary>
	public RadioFieldPropertyWindow(object oOwner, Project oProject, FieldPropDrawer oDrawer) : base(oOwner, oProject, oDrawer)
	{
		__Array aKinds = new __Array(new __Usual[0]);
		// Builds the combo box entries {"1",1} through {"7",7}.
		for (int i = 1; i <= 7; i++)
		{
			AAdd(aKinds, new __Array(new __Usual[] { AsString(i), i }));
		}
		oDCElems = new GUIElementMultiLine(new __Array(new __Usual[] { 250, 8 }), 2);
		oDrawer.Add(Language.GetLang("LANG_TYPE"), oContainer.bind(new GUIElementComboBox(aKinds, 4, __Usual._NIL, __Usual._NIL, false), new __Symbol("Value"), new __Symbol("GuiNumber")));
		oDrawer.Add(Language.GetLang("LANG_CHOICES"), oDCElems);
		_DrawElements(oDrawer);
	}

	/// <summary>
	/// Writes each DataEnum entry on its own line: a pair {v, l} becomes "v ==&gt; l" and any other
	/// entry is written as it is. Lines are joined with CRLF and there is no trailing line break. A
	/// kind outside 1 to 7 becomes 1. Both steps run before base.Load, which runs even for an empty
	/// record.
	/// </summary>
	public override bool Load(DBRecord oItem, bool lForceReload)
	{
		FieldCache oFC;
		object[] aEnum;
		int nMax;
		int i;
		string cEnum = "";
		object[] aTmp;
		if (! Empty(oItem))
		{
			oFC = ((CacheAsDBRecord)oItem).FieldCache;
			aEnum = oFC.DataEnum;
			nMax = aEnum.Length;
			for (i = 1; i <= nMax; i++)
			{
				if (aEnum[i - 1].GetType() == typeof(object[]))
				{
					aTmp = (object[])aEnum[i - 1];
					cEnum += AsString(aTmp[0]) + " ==> " + AsString(aTmp[1]);
				}
				else
				{
					cEnum += AsString(aEnum[i - 1]);
				}
				if (i < nMax)
				{
					cEnum += "\r\n";
				}
			}
			oDCElems.Control.TextValue = cEnum;
			if (oFC.GuiNumber < 1 || oFC.GuiNumber > 7)
			{
				oFC.GuiNumber = 1;
			}
		}
		
		return base.Load(oItem, lForceReload);
	}
	
	[ClipperCallingConvention(new string[] { })]
	public override bool Save(params __Usual[] args)
	{
		object[] aEnum;
		FieldCache oFC = null;
		string sTmp;
		int i, nMax;
		MultiLineEdit oCode;
		oCode = (MultiLineEdit)oDCElems.Control;
		if (! Empty(oItem))
		{
			oFC = ((CacheAsDBRecord)oItem).FieldCache;
		}
		
		// Trailing blank lines are dropped by scanning upward from the last line, so nMax ends at
		// the last non-blank line. It is 0 when every line is blank. Inner blank lines are kept as
		// empty strings.
		nMax = oCode.LineCount;
		while (nMax >= 1)
		{
			if (! Empty(XSharp.Core.Functions.AllTrim(oCode.GetLine(nMax, 500))))
			{
				break;
			}
			nMax--;
		}
		aEnum = new object[nMax];
		for (i = 1; i <= nMax; i++)
		{
			sTmp = XSharp.Core.Functions.AllTrim(oCode.GetLine(i, 500));
			int nPos;
			// A line such as "a ==> Apple" becomes the pair {"a","Apple"}. A line that starts with
			// "==>" has nPos 0, so it stays a plain string.
			nPos = sTmp.IndexOf("==>");
			if (nPos > 0)
			{
				string cVal;
				string cLab;
				cVal = sTmp.Substring(0, nPos).Trim();
				cLab = sTmp.Substring(nPos + 3).Trim();
				aEnum[i - 1] = new object[] { cVal, cLab };
			}
			else
			{
				aEnum[i - 1] = sTmp;
			}
		}
		bool lEqual = false;
		
		// Compares the parsed list with DataEnum entry by entry. Two pairs are compared with
		// CompareObjectArrays, a pair against a plain entry counts as a difference, and plain
		// entries use object.Equals. A different length also counts as a change.
		if (oFC != null && oFC.DataEnum.Length == aEnum.Length)
		{
			lEqual = true;
			for (i = 1; i <= aEnum.Length; i++)
			{
				if (oFC.DataEnum[i - 1].GetType() == typeof(object[]) && aEnum[i - 1].GetType() == typeof(object[]))
				{
					if (Infrastructure.Utils.CompareObjectArrays((object[])oFC.DataEnum[i - 1], (object[])aEnum[i - 1]))
					{
						continue;
					}
					else
					{
						lEqual = false;
						break;
					}
				}
				if (oFC.DataEnum[i - 1].GetType() == typeof(object[]) || aEnum[i - 1].GetType() == typeof(object[]))
				{
					lEqual = false;
					break;
				}
				if (! object.Equals(oFC.DataEnum[i - 1], aEnum[i - 1]))
				{
					lEqual = false;
					break;
				}
			}
		}

		if (oFC != null && ! lEqual)
		{
			// Only the first replaced non-empty list is kept in OldDataEnum; later changes leave
			// it alone while it is set.
			if (! Empty(oFC.DataEnum) && Empty(oFC.OldDataEnum))
			{
				oFC.OldDataEnum = oFC.DataEnum;
			}
			oFC.DataEnum = aEnum;
		}
		
		return base.Save();
	}
}

public class TabEditorWindowNew:DBItemDetailWindow
{
	/// <summary>
	/// The standard Win32 mouse-wheel message number.
	/// </summary>
	private const uint WM_MOUSEWHEEL = 0x020A;

	/// <summary>
	/// Created by _DrawElements, so it stays null for a pane that never draws rows; every event
	/// handler checks it.
	/// </summary>
	protected ScrollBarHelper oScrollBarHelper;

	/// <summary>
	/// TabEditorWindowNew(oOwner, oProject): a property pane of the layout editor, editing the
	/// selected node through its container; this class alone is the editor's empty start pane.
	/// </summary>
	public TabEditorWindowNew(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		// Subclass constructors bind their controls to this container; field panes replace it with
		// the drawer's container.
		oContainer = new GUIElementDBItemContainer();
	}

	/// <summary>Draws the pane's rows from the top; scroll bars follow when they are taller than the pane.</summary>
	protected void _DrawElements(DynamicGUIDrawer oDrawer)
	{
		// Drawing starts 10 units below the canvas height. The returned bounding box plus a
		// 20-unit margin gives the scrollable size, so a 300 by 500 box becomes 320 by 520.
		BoundingBox oBB = (BoundingBox)__Usual.ToObject(this.Draw(oDrawer, new VO.Point(10, IVarGet(__Usual.ToObject(this.CanvasArea), "Height") - 10)));
		oScrollBarHelper = new ScrollBarHelper(this, new Dimension(oBB.Width + 20, oBB.Height + 20));
	}

	public virtual void Fill(DBRecord oObj)
	{
		// Always forces a reload, even when the same record is already loaded.
		this.Load(oObj, true);
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void RefreshTab(params __Usual[] args)
	{
		Send(Owner, "RefreshTab");
	}

	[ClipperCallingConvention(new string[] { })]
	public override bool Save(params __Usual[] args)
	{
		bool result = base.Save();
		// The owner is told to refresh the current item whatever the base save returned.
		Send(Owner, "RefreshCurrentItem");
		return result;
	}

	[ClipperCallingConvention(new string[] { "oResizeEvent" })]
	public override __Usual Resize(params __Usual[] args)
	{
		// A missing argument becomes NIL and is still passed to the base class and to the scroll
		// helper.
		ResizeEvent oResizeEvent = (ResizeEvent)__Usual.ToObject(args == null || args.Length < 1 ? __Usual._NIL : args[0]);
		base.Resize(oResizeEvent);
		
		if (! Empty(oScrollBarHelper))
		{
			oScrollBarHelper.HandleReSizeEvent(oResizeEvent);
		}
		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { "oScrollEvent" })]
	public override __Usual VerticalScroll(params __Usual[] args)
	{
		__Usual uScrollEvent = args == null || args.Length < 1 ? __Usual._NIL : args[0];
		ScrollEvent oScrollEvent = (ScrollEvent)__Usual.ToObject(uScrollEvent);
		if (! Empty(oScrollBarHelper))
		{
			oScrollBarHelper.HandleVerticalScrollEvent(oScrollEvent);
		}

		// The helper moves the content first; the event still goes to the base class afterwards.
		return base.VerticalScroll(uScrollEvent);
	}

	[ClipperCallingConvention(new string[] { "oScrollEvent" })]
	public override __Usual HorizontalScroll(params __Usual[] args)
	{
		__Usual uScrollEvent = args == null || args.Length < 1 ? __Usual._NIL : args[0];
		ScrollEvent oScrollEvent = (ScrollEvent)__Usual.ToObject(uScrollEvent);
		if (! Empty(oScrollBarHelper))
		{
			oScrollBarHelper.HandleHorizontalScrollEvent(oScrollEvent);
		}
		return base.HorizontalScroll(uScrollEvent);
	}

	[ClipperCallingConvention(new string[] { "oE" })]
	public override __Usual Dispatch(params __Usual[] args)
	{
		Event oE = (Event)__Usual.ToObject(args == null || args.Length < 1 ? __Usual._NIL : args[0]);
		if (! Empty(oScrollBarHelper))
		{
			// Mouse-wheel messages go to the helper and are then still passed on to the base
			// dispatcher.
			if (! Empty(oE) && oE.uMsg == WM_MOUSEWHEEL)
			{
				oScrollBarHelper.HandleMouseScrollEvent(oE);
			}
		}
		return base.Dispatch(oE);
	}
}
