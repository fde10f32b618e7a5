/*
 * Writes a form, given as an array of rows each holding an array of GUI elements, to the
 * word-processor writer oWW as text that can be turned into tables. After a header and the author
 * and project info, each row gets two passes: the first may start a new group section, the second
 * writes the values, and the row then ends with a paragraph. cGroupNo and lTableStarted carry over
 * from row to row, so group headers and table conversions happen only at group changes. When
 * lDrawAsTable is set, values are tab-separated and the remaining text becomes a table at the end.
 */
using Library;
using System.Runtime.InteropServices;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;
using VO;
using XSharp;
using Domain.DynGui;
using static XSharp.RT.Functions;

public class WordWriter : WordListWriter
{
    public virtual void WriteGUIElements(__Array aGUIElements, string cCaption, Project oProject)
    {
        uint i, k;
        GUIElement o;
        GUIElementMultiLine oGUIElementMultiline;
        GUIElementRadio oGUIElementRadio;

        __Array aElements;
        uint nColumnCount;
        string cValue;
        uint nRowCount;
        string cGroupNo;
        GroupCache oGroup;
        bool lTableStarted = false;

        if (oWW == null)
        {
            new ErrorBox(__Usual._NIL, "Unable to write to word - empty writer").Show();
            return;
        }

        oWW.AppendProgress(Language.GetLang("LANG_FILLING_TEXT"));

        this.AppendHeader(cCaption, -3);

        // An office automation error while filling the generated info aborts the whole export
        // after a message, before any row is written.
        try
        {
            this.FillGeneratedInfo(oProject.User.FirstName + " " + oProject.User.LastName, oProject.Constructor + " - " + oProject.Name);
        }
        catch (COMException)
        {
            Library_XSharp.Functions.ErrorMsgBox("", Language.GetLang("LANG_ERROR_DURING_OFFICE_EXPORT"), null);
            return;
        }

        cGroupNo = "";
        nRowCount = ALen(aGUIElements);

        for (i = 1; i <= nRowCount; i++)
        {
            aElements = (__Array)aGUIElements[(int)i - 1];
            nColumnCount = ALen(aElements);

            // Only the first element with a GroupNo is examined, since every path breaks there.
            // For rows in groups "2", "2", "3", a header is written before the first and third
            // rows only.
            for (k = 1; k <= nColumnCount; k++)
            {
                o = (GUIElement)__Usual.ToObject(aElements[(int)k - 1]);

                if (!Empty(o.GroupNo))
                {
                    if (cGroupNo == o.GroupNo)
                    {
                        break;
                    }

                    cGroupNo = o.GroupNo;

                    // Written values are converted to a table before the new group's header is
                    // appended; nothing is converted before the first value has been written.
                    if (lDrawAsTable && lTableStarted)
                    {
                        oWW.RangeToTable("\t", 16, false);
                    }

                    oGroup = o.FieldCache.GroupElement.Group;

                    if (oGroup.IsFramed)
                    {
                        this.AppendHeader(oGroup.Label, -4);
                    }
                    else
                    {
                        oWW.AppendHeader("", -1);
                    }

                    break;
                }
            }

            for (k = 1; k <= nColumnCount; k++)
            {
                o = (GUIElement)__Usual.ToObject(aElements[(int)k - 1]);

                if (!IsInstanceOf(o, "GUIElementHeader"))
                {
                    // Logic values become a localized yes or no, combo boxes give their displayed
                    // text, and rich-text multiline fields give their plain text.
                    if (IsLogic(o.Value))
                    {
                        if ((bool)o.Value)
                        {
                            cValue = Language.GetLang("LANG_YES");
                        }
                        else
                        {
                            cValue = Language.GetLang("LANG_ANSWER_NO");
                        }
                    }
                    else if (IsInstanceOf(o, "GUIElementComboBox"))
                    {
                        cValue = (string)o.Control.TextValue;
                    }
                    else if (IsInstanceOf(o, "GUIElementMultiLine") && ((GUIElementMultiLine)o).RichText)
                    {
                        cValue = ((GUIElementMultiLine)o).GetPlainText();
                    }
                    else
                    {
                        cValue = AsString(o.Value);
                    }

                    // In table mode a tab separates the cells and an empty cell becomes "-": for
                    // the values "a", "", "c" the appended text is "a\t", "-\t", "c ". The last
                    // column, and every value outside table mode, ends with a space.
                    if (lDrawAsTable && k < nColumnCount)
                    {
                        if (Empty(cValue))
                        {
                            cValue = "-\t";
                        }
                        else
                        {
                            cValue += "\t";
                        }
                    }
                    else
                    {
                        cValue += " ";
                    }

                    if (IsInstanceOf(o, "GUIElementRadio"))
                    {
                        oGUIElementRadio = (GUIElementRadio)o;

                        if (!Empty(oGUIElementRadio.RadioGroupLabel))
                        {
                            // In table mode the radio group label gets its own tab-separated cell
                            // ahead of the value.
                            if (lDrawAsTable)
                            {
                                oWW.AppendBoldText(oGUIElementRadio.RadioGroupLabel + "\t");
                            }
                            else
                            {
                                oWW.AppendBoldText(oGUIElementRadio.RadioGroupLabel + " ");
                            }
                        }
                    }

                    if (IsInstanceOf(o, "GUIElementMultiLine"))
                    {
                        oGUIElementMultiline = (GUIElementMultiLine)o;

                        if (!Empty(oGUIElementMultiline.LabelAbove))
                        {
                            if (lDrawAsTable)
                            {
                                oWW.AppendBoldText(oGUIElementMultiline.LabelAbove + "\t");
                            }
                            else
                            {
                                oWW.AppendBoldText(oGUIElementMultiline.LabelAbove + " ");
                            }
                        }

                        if (lDrawAsTable)
                        {
                            // In table mode line breaks are flattened to spaces, so the value does
                            // not break the row's single paragraph.
                            cValue = StrTran(cValue, "\r\n", " ");
                        }
                    }

                    if (IsInstanceOf(o, "GUIElementFixedText"))
                    {
                        oWW.AppendBoldText(cValue);
                    }
                    else
                    {
                        oWW.AppendText(cValue);
                    }

                    lTableStarted = true;
                }
            }

            // Each form row ends with its own paragraph.
            oWW.AddParagraphToRange("");
        }

        if (lDrawAsTable)
        {
            // Text written after the last group change is converted here.
            oWW.AppendProgress(Language.GetLang("LANG_CREATING_TABLE"));

            oWW.RangeToTable("\t", 16, false);
        }
    }
}
