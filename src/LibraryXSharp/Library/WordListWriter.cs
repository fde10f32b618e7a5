/*
 * Exports the captioned columns of a list window into a Word document as a table, through a
 * WordWrapper that also shows progress. Start must succeed before WriteListWindow is called,
 * because WriteListWindow throws when no wrapper exists. Show then displays the document and
 * releases the wrapper. Header and footer text are written at most once per writer.
 */
#pragma warning disable 1591
using System;
using Languages;
using VO;
using XSharp;
using RT = XSharp.RT.Functions;
using Library_XSharp;

namespace Library
{
    public class WordListWriter : OfficeWriter
    {
        protected WordWrapper oWW;
        protected bool lDrawAsTable;

        public virtual bool DrawAsTable
        {
            set { lDrawAsTable = value; }
        }

        public virtual void AppendHeader(string c, int nStyle)
        {
            oWW.AppendHeader(c, nStyle);
        }

        public virtual void FillGeneratedInfo()
        {
            FillGeneratedInfo("", "");
        }

        public override void FillGeneratedInfo(string cName, string cConstructorName)
        {
            string cConstructor = "";
            string c = "";

            // A guard flag from the base class makes this run once per writer; later calls,
            // including the parameterless overload, do nothing.
            if (lGeneratedInfoFilled)
            {
                return;
            }

            cConstructor = cConstructorName;
            c = Language.GetLang("LANG_GENERATED_BY_GALTENIX");
            // With a name, the text becomes the localized generated-info line, a period, the
            // localized "by" word, the name and a space. The current date and time follow in the
            // thread culture's full date/time pattern.
            if (!RT.Empty(cName))
            {
                c += "." + Language.GetLang("LANG_BY") + cName + " ";
            }

            c += DateTime.Now.ToString("f", System.Threading.Thread.CurrentThread.CurrentCulture);

            oWW.FillHeaderFooter(cConstructor, c);

            lGeneratedInfoFilled = true;
        }

        public override void Show()
        {
            if (oWW != null)
            {
                // Reports the final step, shows the document, then closes the progress dialog and
                // disposes the wrapper.
                oWW.AppendProgress(Language.GetLang("LANG_ENDING"));
                oWW.Show();
                oWW.CleanUp();
            }
        }

        public override bool Start()
        {
            try
            {
                // Any failure while starting Word is reported as false instead of as an exception.
                oWW = new WordWrapper();
                oWW.Start();
                oWW.BeginRange();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public virtual void WriteListWindow(ListWindowCommon oListWindowIn)
        {
            FastSortListView oFastListView;
            __Array aCols, aRow, aCaptions;
            string cCaption, c;
            uint i, j, nNumFields, nNumRows;
            ListViewItem oItem;
            ListViewColumn oCol;

            if (oWW == null)
            {
                throw new ApplicationException("Unable to write to word - empty writer");
            }

            oWW.AppendProgress(Language.GetLang("LANG_FILLING_TEXT"));
            oFastListView = oListWindowIn.ListView;
            aCaptions = RT.ArrayBuild();
            aRow = RT.ArrayBuild();
            // Columns are read in display order, and only those with a caption are exported; aRow
            // keeps their identifiers for the row loop.
            aCols = (__Array)__Usual.ToObject(oFastListView.ColumnOrderArray);
            nNumFields = RT.ALen(aCols);
            cCaption = "";

            for (i = 1; i <= nNumFields; i++)
            {
                oCol = (ListViewColumn)__Usual.ToObject(oFastListView.GetColumn(aCols[(int)i - 1]));

                if (!RT.Empty(oCol.Caption))
                {
                    RT.AAdd(aRow, aCols[(int)i - 1]);
                    RT.AAdd(aCaptions, oCol.Caption);
                    // Tabs go between captions, matching the "\t" separator that RangeToTable
                    // splits on.
                    if (RT.ALen(aCaptions) > 1)
                    {
                        cCaption += "\t";
                    }
                    cCaption = (string)((__Usual)cCaption + oCol.Caption);
                }
            }

            if (RT.ALen(aCaptions) == 0)
            {
                return;
            }

            oWW.AddParagraphToRange(cCaption);

            nNumFields = RT.ALen(aRow);
            nNumRows = (uint)oFastListView.ItemCount;
            // The 60-field limit is checked after the header paragraph has been added; exceeding
            // it closes Word and the progress dialog before throwing.
            if (nNumFields >= 60)
            {
                oWW.CleanUp();
                throw new ArgumentException(string.Format(Language.GetLang("LANG_TOO_MANY_FIELDS_SELECTED_FOR_WORD_EXPORT"), nNumFields));
            }

            for (i = 1; i <= nNumRows; i++)
            {
                c = "";
                // Rows are fetched by 1-based index; a missing item produces no paragraph.
                oItem = (ListViewItem)__Usual.ToObject(oFastListView.GetItemAttributes(i));
                if (oItem != null)
                {
                    for (j = 1; j <= nNumFields; j++)
                    {
                        if (j > 1)
                        {
                            c += "\t";
                        }
                        c = (string)((__Usual)c + oItem.GetText(aRow[(int)j - 1]));
                    }
                    oWW.AddParagraphToRange(c);
                }
            }

            oWW.AppendProgress(Language.GetLang("LANG_CREATING_TABLE"));
            try
            {
                // Converts all added paragraphs into a table split on tabs; a COM failure closes
                // Word before the exception is rethrown.
                oWW.RangeToTable("\t", 16, true);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                oWW.CleanUp();
                throw e;
            }
        }
    }
}
