/*
 * Maintains the rows of the view type table named by cTypeTable. Load fills the view combobox from
 * it, and NewViewType and Edit insert or rename a type through a DynamicGUIDialogNew made by the
 * two builder methods. Each dialog returns a name and two flags, in the order the builders declare
 * their fields. After a write, the combobox is reloaded, the written name is selected again, and
 * the owning view window is told through UserViewTypeChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;

public class RFPViewFilterAdminDetailWindow : DynamicViewFilterAdminDetailWindow {
    public RFPViewFilterAdminDetailWindow(DynamicViewFilterAdminWindow oViewWin, Project oProject, string cViewTable, string cTypeTable, string cPrimaryKey)
        : base(oViewWin, oProject, cViewTable, cTypeTable, cPrimaryKey) {
    }

    [ClipperCallingConvention(new string[] { })]
    public override void Edit(params __Usual[] args) {
        string cUserView = "";
        string cMsg = "";

        // The value is used below as the type key in the WHERE clause, and an empty value ends
        // Edit before any query runs.
        cUserView = Functions.AsString(this.oViewsCB.Value);

        if (Functions.Empty(cUserView)) {
            return;
        }

        SQLQuery oSQL = new SQLQuery(
                this.oProject.Connection, 
                "SELECT default_type, user_view from " + cTypeTable + " where type=?", 
                new __Array(new __Usual[] { cUserView }),
                new __Array(new __Usual[] { false })
            );
        // Anything but exactly one matching row, including a failed query, ends Edit without a
        // dialog, and the query is closed first.
        if (!oSQL.Success || oSQL.RowCount != 1) {
            oSQL.Close();
            return;
        }
        // The order (name, default flag, user-view flag) must match the indices that
        // BuildEditViewTypeDialog casts from its parameters.
        List<object> parameter = new List<object>();
        parameter.Add(cUserView);
        parameter.Add(Library_XSharp.Functions.FromDBToLogic(oSQL.FieldGet(1)));
        parameter.Add(Library_XSharp.Functions.FromDBToLogic(oSQL.FieldGet(2)));
        oSQL.Close();
        DynamicGUIDialogNew oDlg = (DynamicGUIDialogNew) VulcanDialogService.ShowDialog(BuildEditViewTypeDialog, parameter);

        if (oDlg.Result == 1)
        {
            cMsg = XSharp.Core.Functions.AllTrim((string) oDlg.Values[0]);
            bool lDefaultView = (bool) oDlg.Values[1];
            bool lUserView = (bool) oDlg.Values[2];

            // A name that is empty after trimming, such as "   ", shows an error box and returns
            // with nothing written, even though the dialog was confirmed with Result 1.
            if (Functions.Empty(cMsg))
            {
                Library_XSharp.Functions.InformationBox(
                    Language.GetLang("LANG_ERROR"), 
                    Language.GetLang("LANG_NAME_CAN_NOT_BE_EMPTY"), 
                    this
                );
                return;
            }

            // The new name and both flags are set in one statement, and the fourth parameter, the
            // old name cUserView, picks the row to change.
            oSQL = new SQLQuery(this.oProject.Connection, 
                "UPDATE " + cTypeTable + " SET type=?, default_type=?, user_view=? WHERE type=?", 
                new __Array(new __Usual[] { cMsg, lDefaultView, lUserView, cUserView }), 
                new __Array(new __Usual[] { false, true, true, false })
            );

            oSQL.Close();
            // Load resets the selection to item 1, so the renamed type is selected again only
            // after Load has run.
            this.Load();
            oViewsCB.Value = cMsg;

            this.oViewWin.UserViewTypeChanged(cMsg);
        }
    }


    [ClipperCallingConvention(new string[] { })]
    public override bool Load(params __Usual[] args) {
        // Rows with default_type set come first, and within each group types are sorted by name.
        SQLQuery SQLQuery1 = new SQLQuery(
                this.oProject.Connection, 
                "SELECT * FROM " + cTypeTable + " ORDER BY default_type DESC, type ASC", 
                new __Array(new __Usual[0]), 
                false
            );

        // The list starts with one empty entry, which stays ahead of every loaded type.
        __Array aTypes = new __Array(new __Usual[] { "" });
        bool lSuccess = true;

        string cMsg = "";
        string cDescription = "";

        if (SQLQuery1.Success) {
            while (!SQLQuery1.EOF) {
                cDescription = Library_XSharp.Functions.FromDBToString(SQLQuery1.FieldGetByName("type"));
                // A marker is added for each set flag, so type "A" with both flags shows as "A
                // [default text] [user view text]", while the plain name stays the second element
                // of the pair.
                cMsg = cDescription;
                
                if (Library_XSharp.Functions.FromDBToLogic(SQLQuery1.FieldGetByName("default_type"))) {
                    cMsg += " [" + Language.GetLang("LANG_DEFAULT") + "]";
                }

                if (Library_XSharp.Functions.FromDBToLogic(SQLQuery1.FieldGetByName("user_view"))) {
                    cMsg += " [" + Language.GetLang("LANG_USER_VIEW") + "]";
                }

                Functions.AAdd(aTypes, new __Array(new __Usual[] { cMsg, cDescription }));
                SQLQuery1.Skip(1);
            }

        } 
        else {
            // On failure the combobox is still filled, holding only the empty entry, and false is
            // returned.
            Library_XSharp.Functions.DebugOutput("ERROR: Unable to build userviews combobox");
            lSuccess = false;
        }

        SQLQuery1.Close();

        oViewsCB.FillUsing(aTypes);
        oViewsCB.CurrentItemNo = 1;

        return lSuccess;
    }

    [ClipperCallingConvention(new string[] { })]
    public override void NewViewType(params __Usual[] args) {
        string cMsg = "";

        DynamicGUIDialogNew oDlg = (DynamicGUIDialogNew) VulcanDialogService.ShowDialog(BuildNewViewTypeDialog);

        // This uses the same confirmation, trimming and empty-name checks as Edit, followed by a
        // plain INSERT of the three values.
        if (oDlg.Result == 1) {
            cMsg = XSharp.Core.Functions.AllTrim((string) oDlg.Values[0]);
            bool lDefaultView = (bool) oDlg.Values[1];
            bool lUserView = (bool) oDlg.Values[2];

            if (Functions.Empty(cMsg)) {
                Library_XSharp.Functions.InformationBox(
                    Language.GetLang("LANG_ERROR"), 
                    Language.GetLang("LANG_NAME_CAN_NOT_BE_EMPTY"),
                    this
                );
                return;
            }

            SQLQuery oSQL = new SQLQuery(
                this.oProject.Connection, 
                "INSERT INTO " + cTypeTable + " (type, default_type, user_view) VALUES (?,?,?)", 
                new __Array(new __Usual[] { cMsg, lDefaultView, lUserView }), 
                new __Array(new __Usual[] { false, true, true })
            );
            oSQL.Close();
            
            // Reload, select the inserted name and notify the owning window, in the same order
            // Edit uses.
            this.Load();
            this.oViewsCB.Value = cMsg;
            this.oViewWin.UserViewTypeChanged(cMsg);
        }
    }

    /// <summary>
    /// Labels are matched to the type codes by position, and the callers read field 0 as a string
    /// and fields 1 and 2 as bools.
    /// </summary>
    public override IVulcanDialog BuildNewViewTypeDialog(IntPtr oParentPointer, IEnumerable<object> oDialogParams) {
        return new DynamicGUIDialogNew(oParentPointer, 1, Language.GetLang("LANG_NEW_USER_VIEW_TYPE"), 
            new __Array(new __Usual[] {
                Language.GetLang("LANG_NAME"),
                Language.GetLang("LANG_DEFAULT"),
                Language.GetLang("LANG_USER_VIEW")
            }), 
            new __Array(new __Usual[] {
                "C",
                "l",
                "l"
            })
        );
    }

    public override IVulcanDialog BuildEditViewTypeDialog(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        // oDialogParams must hold a string and two bools in that order, as Edit builds it, and
        // fewer items or other types make the indexing or the casts throw.
        List<object> parameterList = oDialogParams.ToList();
        return new DynamicGUIDialogNew(oParentPointer, 1, Language.GetLang("LANG_VIEW_FILTER"), 
            new __Array(new __Usual[] {
                Language.GetLang("LANG_NAME"),
                Language.GetLang("LANG_DEFAULT"),
                Language.GetLang("LANG_USER_VIEW")
            }), 
            new __Array(new __Usual[] {
                "C",
                "l",
                "l"
            }), 
            new __Array(new __Usual[] {
                (string)parameterList[0],
                (bool)parameterList[1],
                (bool)parameterList[2]
            })
        );
    }
}
