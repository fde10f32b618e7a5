/*
 * Draws a bordered group of text inputs for filtering log records (an optional number field, then
 * old value, new value, username and note) and turns each filled input into a case-insensitive
 * substring condition. Draw creates the input elements that GetRestriction later reads, so Draw
 * must run first. IncludeNumberFilter must be set before Draw and left unchanged until
 * GetRestriction, because both methods read it to decide whether the number field exists. All
 * conditions are joined with AND, so a record must match every filled input.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class LogFilterGroupLogData : LogFilterGroup
{
    #region Members
    protected GUIElementText oGENewVal;
    protected GUIElementText oGEOldVal;
    protected GUIElementText oGEUsername;
    protected GUIElementText oGENote;
    /// <summary>
    /// Read by both Draw and GetRestriction; oGENumber exists only when this was true at Draw time.
    /// </summary>
    protected bool lIncludeNumberFilter;
    protected GUIElementText oGENumber;
    #endregion
    #region Properties
    public virtual bool IncludeNumberFilter
    {
        set
        {
            lIncludeNumberFilter = value;
        }
    }
    #endregion
    #region Methods
    public override void Draw(int nX, int nY, ComboBox oCB, Window oWin)
    {
        // Fields appear in the order they are added below, with the number field first when
        // enabled.
        oDrawerProperties.BorderLabel = Languages.Language.GetLang("LANG_LOGG_DATA_FILTER");
        DynamicGUIDrawer oDrawer = new DynamicGUIDrawer(new __Usual(oDrawerProperties));
        if (lIncludeNumberFilter)
        {
            oDrawer.Add(Languages.Language.GetLang("LANG_NO"), new __Usual(oGENumber = new GUIElementText()));
        }
        oDrawer.Add(Languages.Language.GetLang("LANG_OLD_VALUE"), new __Usual(oGEOldVal = new GUIElementText()));
        oDrawer.Add(Languages.Language.GetLang("LANG_NEW_VALUE"), new __Usual(oGENewVal = new GUIElementText()));
        oDrawer.Add(Languages.Language.GetLang("LANG_USERNAME"), new __Usual(oGEUsername = new GUIElementText()));
        oDrawer.Add(Languages.Language.GetLang("LANG_NOTE"), new __Usual(oGENote = new GUIElementText()));
        oDrawer.Draw(new __Usual(oWin), new __Usual(new Point(nX, nY)));
        // Hands the drawn elements and border to the inherited fields, so the base group can
        // manage them after drawing.
        aElements = oDrawer.GUIElements;
        oBorder = oDrawer.GroupBorder;
    }

    public override void GetRestriction(SearchViewWindowResult oRestriction)
    {
        string cSearch;

        if (lIncludeNumberFilter)
        {
            // Example: the input " ab*c " is trimmed to "ab*c" and becomes the parameter "%ab%c%",
            // so '*' works as a wildcard and the text may match anywhere in the value. The label,
            // the lowercased "contains" text and the trimmed input are passed along with the
            // condition.
            cSearch = AllTrim((string)oGENumber.Value);
            if (!Empty(cSearch))
            {
                oRestriction.AddWhereCondition("AND", "REPLACE_WITH_OLD_FIELD_ID ILIKE ?", new __Array(new __Usual[] { "%" + StrTran(cSearch, "*", "%") + "%" }), Languages.Language.GetLang("LANG_NO"), Lower(Languages.Language.GetLang("LANG_CONTAINS")), cSearch);
            }
        }
        // An input that is empty after trimming adds no condition, so an empty form restricts
        // nothing.
        cSearch = AllTrim((string)oGEOldVal.Value);
        if (!Empty(cSearch))
        {
            oRestriction.AddWhereCondition("AND", "log.old_value ILIKE ?", new __Array(new __Usual[] { "%" + StrTran(cSearch, "*", "%") + "%" }), Languages.Language.GetLang("LANG_OLD_VALUE"), Lower(Languages.Language.GetLang("LANG_CONTAINS")), cSearch);
        }
        cSearch = AllTrim((string)oGENewVal.Value);
        if (!Empty(cSearch))
        {
            oRestriction.AddWhereCondition("AND", "log.new_value ILIKE ?", new __Array(new __Usual[] { "%" + StrTran(cSearch, "*", "%") + "%" }), Languages.Language.GetLang("LANG_NEW_VALUE"), Lower(Languages.Language.GetLang("LANG_CONTAINS")), cSearch);
        }
        cSearch = AllTrim((string)oGEUsername.Value);
        if (!Empty(cSearch))
        {
            oRestriction.AddWhereCondition("AND", "log.username ILIKE ?", new __Array(new __Usual[] { "%" + StrTran(cSearch, "*", "%") + "%" }), Languages.Language.GetLang("LANG_USERNAME"), Lower(Languages.Language.GetLang("LANG_CONTAINS")), cSearch);
        }
        cSearch = AllTrim((string)oGENote.Value);
        if (!Empty(cSearch))
        {
            oRestriction.AddWhereCondition("AND", "log.note ILIKE ?", new __Array(new __Usual[] { "%" + StrTran(cSearch, "*", "%") + "%" }), Languages.Language.GetLang("LANG_NOTE"), Lower(Languages.Language.GetLang("LANG_CONTAINS")), cSearch);
        }
    }
    #endregion
}
