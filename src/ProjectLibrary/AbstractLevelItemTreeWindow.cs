/*
 * Tree window of level items in which adding, editing and renaming all go through Properties,
 * which opens NameAndNumberDialog for the item's number and name. AddLevel creates a child of the
 * selected item with the first build factory and puts it in the tree only when Properties reports
 * success. Properties reopens the dialog after OK while the number is empty, and returns false on
 * cancel. NameAndNumberDialog either saves the item to the database or only writes the entered
 * values into it, depending on lSaveToDB.
 */
using System;
using XSharp;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Documents;

using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using Usual = XSharp.__Usual;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;

using Library_XSharp;

public class AbstractLevelItemTreeWindow : LevelItemTreeWinWithDragAndDrop
{
    protected bool lShowIfcLevels;

    #region Actions

    // Action callbacks
    public override void AddInline(params Usual[] aParams)
    {
        this.AddLevel();
    }

    public override void AddLevel(params Usual[] aParams)
    {
        LevelItemFactory oFactory = (LevelItemFactory)Usual.ToObject(aBuildFactories[0]);   // must call factory since we need to call init method
        LevelItem oLevelItem;
        LevelItem oSelLevelItem = this.GetSelectedLevelItem();

        // Nothing is added when no item is selected or the selected item has no child type.
        if (Empty(oSelLevelItem) || Empty(oSelLevelItem.ChildType))
        {
            // we are selected on folder which we cannot add children to
            return;
        }

        if (!Empty(oSelLevelItem))
        {
            oLevelItem = oFactory.CreateChild(oSelLevelItem, oProject, 0);

            // The new item reaches the tree only if the dialog was confirmed with a number and a
            // record.
            if (this.Properties(oLevelItem, true))
            {
                this.AddLevelItem(oLevelItem);
            }
        }
    }

    public override void DeleteLevel(params Usual[] aParams)
    {
        this.DeleteLevelItem();
    }

    public override void EditInline(params Usual[] aParams)
    {
        this.Properties(null, true);
    }


    public virtual void HideIFCLevels(params Usual[] aParams)
    {
        this.lShowIfcLevels = false;
    }

    public virtual void IfcSync(params Usual[] aParams)
    {
    }

    public override void PostAdd(VO.TreeViewItem oTVI)
    {
        oTVI.Bold = true;
        oTreeView.SetItemAttributes(oTVI);
    }

    // lSaveToDB decides whether the dialog saves the item to the database or only into the item
    public virtual bool Properties(LevelItem oLI, bool lSaveToDB)
    {
        DynamicDrawerDBRecordDialog oDBDW;
        string cText = "";

        if (Empty(oLI))
        {
            VO.TreeViewItem oTVI = (VO.TreeViewItem)Usual.ToObject(this.oTreeView.GetSelectedItem());
            if (Empty(oTVI) || oTVI.Value == oTopLevelItem)
            {
                return false;
            }

            oLI = GetSelectedLevelItem();

            if (Empty(oLI))
            {
                return false;
            }
        }

        if (oLI.IsNew)
        {
            // A new item is not in the tree yet, so the selected tree item is its parent and
            // supplies the child type for the caption, e.g. "Add" plus the lower-case type.
            VO.TreeViewItem oTVI = (VO.TreeViewItem)Usual.ToObject(oTreeView.GetSelectedItem());
            LevelItem oLIParent = (LevelItem)Usual.ToObject(oTVI.Value);
            cText = Language.GetLang("LANG_ADD") + " " + Lower(oLIParent.ChildType);
        }
        else
        {
            cText = Language.GetLang("LANG_EDIT") + " " + Lower(oLI.TypeText);
        }

        // OK with an empty Number shows a message and reopens the dialog; OK with an empty dialog
        // record also loops. Any other result ends the loop.
        while (true)
        {
            oDBDW = new NameAndNumberDialog(this, oLI, lSaveToDB, cText);
            oDBDW.Show(3);
            if (oDBDW.Result == 1)
            {
                if (Empty(IVarGet(oLI, "Number")))
                {
                    Library_XSharp.Functions.InformationBox(cText, Language.GetLang("LANG_YOU_MUST_ENTER_NUMBER"), this);
                }
                else if (!Empty(oDBDW.DBRecord))
                {
                    this.UpdateTreeViewItem(null);
                    this.LevelItemUpdated(oLI);
                    return true;
                }
            }
            else
            {
                break;
            }
        }
        return false;
    }

    public override void RenameLevel(params Usual[] aParams)
    {
        this.Properties(null, true);
    }

    public virtual void ShowIFCLevels(params Usual[] aParams)
    {
        this.lShowIfcLevels = true;
    }
    #endregion
}

public class NameAndNumberDialog : DynamicDrawerDBRecordDialog
{
	/// <summary>
	/// NameAndNumberDialog(oOwner, oLevelItem, lSaveToDB, cCaption): edits a level item's number and
	/// name; OK saves it to the database, or (without lSaveToDB) only writes the values into it.
	/// </summary>
	public NameAndNumberDialog(object oOwner, LevelItem oLevelItem, bool lSaveToDB, string cCaption)
	    : base(oOwner, _Drawer(out GUIElementDBItemContainer oContainer), oContainer, oLevelItem, cCaption, null, false)
	{
	    this.lSaveToDB = lSaveToDB;
	}

	/// <summary>
	/// Static because it runs inside the base constructor call. The out parameter lets the same
	/// container be given both to the drawer bindings and to the base class. Each field is a 200x20
	/// text box bound to the item's Number or Name.
	/// </summary>
	private static DynamicGUIDrawer _Drawer(out GUIElementDBItemContainer oContainer)
	{
	    oContainer = new GUIElementDBItemContainer();
	    DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
	    oDrawer.Add(Language.GetLang("LANG_NUMBER"), new Usual(oContainer.bind(new GUIElementText(new VO.Dimension(200, 20)), new __Symbol("TextValue"), new __Symbol("Number"))));
	    oDrawer.Add(Language.GetLang("LANG_NAME"), new Usual(oContainer.bind(new GUIElementText(new VO.Dimension(200, 20)), new __Symbol("TextValue"), new __Symbol("Name"))));
	    return oDrawer;
	}

    /// <summary>
    /// Set only after the base constructor has run.
    /// </summary>
    protected bool lSaveToDB;

    /// <summary>
    /// Both modes copy the field values into the item first. With lSaveToDB, an empty Number closes
    /// the dialog without saving, and a failed save clears oItem.
    /// </summary>
    public override Usual OKButton(params Usual[] args)
    {
        if (lSaveToDB)
        {
            oContainer.SaveToItem(oItem);
            if (Empty(IVarGet(oItem, "Number")))
            {
                // the caller asks for the number and shows the dialog again
                EndDialog(1);
                return Usual._NIL;
            }
            if (!oContainer.Save())
            {
                // user canceled 
                oItem = null;
            }
        }
        else
        {
            oContainer.SaveToItem(oItem);
        }
        EndDialog(1);

        return Usual._NIL;
    }
}
