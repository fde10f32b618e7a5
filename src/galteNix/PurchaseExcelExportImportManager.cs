/*
 * Moves tender articles between the database and Excel workbooks for purchasing. Export collects a
 * tender's articles with summed quantities and writes a title row, a column-header row and one row
 * per article. Each row leaves blank columns for a supplier to fill in and ends with the default
 * currency. Import reads the same columns back from row 6 downward, matches each row's article
 * number to the offer's tender, and saves the supplier's model, name, comment, price and currency
 * as offered articles. Both methods depend on the project given to the constructor for queries,
 * records and the default-currency preference.
 */
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Classes;
using Frontend.Infrastructure.Preferences;
using Integration.Office;
using Languages;

public class PurchaseExcelExportImportManager
{
    /// <summary>
    /// The first three are the Win32 MB_YESNOCANCEL style and the IDCANCEL and IDYES results
    /// returned by the template question's Show.
    /// </summary>
    private const int MB_YESNOCANCEL = 3;
    private const int IDCANCEL = 2;
    private const int IDYES = 6;
    /// <summary>
    /// Win32 open-file dialog style flags; each picker below turns multi-select and help off and
    /// sizing on.
    /// </summary>
    private const int OFN_SHOWHELP = 0x00000010;
    private const int OFN_ALLOWMULTISELECT = 0x00000200;
    private const int OFN_ENABLESIZING = 0x00800000;

    /// <summary>
    /// Taken from the first constructor argument; every preference read and every created record
    /// below uses it.
    /// </summary>
    protected Project oProject;

    public PurchaseExcelExportImportManager(params XSharp.__Usual[] args)
    {
        // Only the first argument is read; with none, NIL is converted instead.
        XSharp.__Usual project = (args != null && args.Length >= 1) ? args[0] : XSharp.__Usual._NIL;
        oProject = (Project)XSharp.__Usual.ToObject(project);
    }

    /// <summary>
    /// Returns false on a null tender or any failed step, and true on success or when the user
    /// cancels at the template question.
    /// </summary>
    public virtual bool ExportTenderArticles(Tender oTender)
    {
        VO.OpenDialog oFileDialog;
        ExcelWriter oExcel;
        int C;
        string cTemplate = "";
        string cCurrency = "";

        if (oTender == null)
        {
            new VO.ErrorBox(XSharp.__Usual._NIL, "Empty tender - unable to generate sheet").Show();
            return false;
        }

        // Asks whether to use a template. Cancel stops the export, Yes opens a file picker, and No
        // goes on without a template.
        C = (int)new VO.TextBox(XSharp.__Usual._NIL, Language.GetLang("LANG_USE_OF_TEMPLATE"), Language.GetLang("LANG_USE_OF_TEMPLATE_DESC"), MB_YESNOCANCEL).Show();
        if (C == IDCANCEL)
        {
            // Cancelling is not reported as a failure.
            return true;
        }

        if (C == IDYES)
        {
            oFileDialog = new VO.OpenDialog(XSharp.__Usual._NIL, "");
            oFileDialog.SetStyle(OFN_ALLOWMULTISELECT, false);
            oFileDialog.SetStyle(OFN_SHOWHELP, false);
            oFileDialog.SetStyle(OFN_ENABLESIZING, true);
            oFileDialog.SetFilter(new XSharp.__Array(new XSharp.__Usual[] { "*.XLT;*.XLS;*.XLSX" }), new XSharp.__Array(new XSharp.__Usual[] { Language.GetLang("LANG_MS_EXCEL_FILE_OR_TEMPLATE") }), 1);
            oFileDialog.Show(3);
            cTemplate = oFileDialog.FileName;
        }

        // cTemplate is passed to ExcelWriter as it is, and UsingTemplate below then decides which
        // header path runs.
        oExcel = new ExcelWriter(cTemplate);
        if (!oExcel.Start())
        {
            return false;
        }

        // Read once and bound as a query parameter, so every exported row carries the same
        // currency value.
        cCurrency = oProject.AppData.GetPreferenceValue("default-currency");

        // The twelve output columns line up with the twelve header fields below: number, name, BIM
        // id, the two summed quantities, then six empty strings. These leave blank the supplier
        // article no, supplier model name, model, manufacturer, comment and unit price columns,
        // and the currency parameter comes last. Only tender occurrences that have a matching
        // purchase occurrence are counted, summed per article.
        string SQLSTR = "SELECT a.article_func_no, ta.name, a.bim_id, sum(toc.quantity) AS quantity, " +
            "sum(toc.quantity_option) AS quantity_option, '','','','','','',? " +
            "FROM tender_occurrence toc JOIN purchase_occurrence p ON (toc.tender_id = p.article_tender_id AND toc.occurrence_id = p.occurrence_id), " +
            " \tarticle a, tender_article ta " +
            " WHERE toc.tender_id=? " +
            "AND toc.tender_id=p.article_tender_id" +
            " AND a.article_id=p.article_id" +
            " AND p.article_id = ta.article_id " +
            " \tAND p.article_tender_id = ta.tender_id " +
            " GROUP BY a.article_id, a.article_func_no, ta.name, a.bim_id ORDER BY a.article_func_no";
        SQLQuery oSQL;
        // Parameters bind in order: the first ? gets the currency, the second the tender id.
        oSQL = new SQLQuery(SQLSTR, new XSharp.__Array(new XSharp.__Usual[] { cCurrency, oTender.ID }), false);
        if (!oSQL.Success)
        {
            // On query failure the already started workbook is still shown to the user.
            oSQL.Close();
            oExcel.Show();
            return false;
        }

        // Title data starts at row 3, column 2, and the field names go to row 5. The import loop
        // starts reading at row 6, just under that header row.
        oExcel.ExcelWrapper.HeaderRowStart = 1;
        oExcel.StartColumn = 2;
        oExcel.StartRow = 3;
        XSharp.__Array aHeaderData;
        XSharp.__Array aHeaderFields;
        // The leading apostrophe makes Excel store the tender number as text, so leading zeros are
        // kept.
        aHeaderData = new XSharp.__Array(new XSharp.__Usual[] { new XSharp.__Array(new XSharp.__Usual[] { Language.GetLang("LANG_TENDER") + ":", oTender.Name, "'" + oTender.No }) });
        aHeaderFields = new XSharp.__Array(new XSharp.__Usual[] { new XSharp.__Array(new XSharp.__Usual[] { Language.GetLang("LANG_ARTICLE_NO"), Language.GetLang("LANG_ARTICLE_NAME") + ":", Language.GetLang("LANG_BIM_ID"), Language.GetLang("LANG_QUANTITY"), Language.GetLang("LANG_QUANTITY_OPTION"), Language.GetLang("LANG_SUPPLIER_ARTICLE_NO"), Language.GetLang("LANG_SUPPLIERS_MODEL_NAME"), Language.GetLang("LANG_MODEL"), Language.GetLang("LANG_MANUFACTURE"), Language.GetLang("LANG_COMMENT"), Language.GetLang("LANG_UNIT_PRICE"), Language.GetLang("LANG_CURRENCY") }) });

        //	Set header fields
        try
        {
            // With a template only values are written into its cells; without one, FillHeader is
            // used and is given extra formatting arguments.
            if (oExcel.UsingTemplate)
            {
                oExcel.FillData(aHeaderData);
                oExcel.StartRow = 5;
                oExcel.FillData(aHeaderFields);
            }
            else
            {
                oExcel.FillHeader(aHeaderData, true, true, true, 15, 1, 2, false);
                oExcel.StartRow = 5;
                oExcel.FillHeader(aHeaderFields, true, true, true, 15, 1, 15, false);
            }

            //	Fill with data
            oExcel.WriteQueryResult(oSQL, oExcel.UsingTemplate);

            oExcel.FillGeneratedInfo(oProject);
        }
        catch (ExcelWrapperException oEx)
        {
            // On a wrapper error the message is shown and the partial workbook is still displayed;
            // on a COM error only a generic message appears and the workbook is not shown.
            new VO.ErrorBox(XSharp.__Usual._NIL, oEx.Message).Show();
            oSQL.Close();
            oExcel.Show();
            return false;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            Library_XSharp.Functions.ErrorMsgBox("", Language.GetLang("LANG_ERROR_DURING_OFFICE_EXPORT"), null);
            oSQL.Close();
            return false;
        }

        oSQL.Close();
        oExcel.Show();
        return true;
    }

    /// <summary>
    /// Returns false for a null offer, a reader that can't start, an empty row read or a failed
    /// lookup query. Returns true when no file was chosen or the loop ends at a blank row, even if
    /// single rows were logged as failures.
    /// </summary>
    public virtual bool ImportOfferedArticles(Offer oOffer, string cFileName)
    {
        VO.OpenDialog oFileDialog;
        ExcelReader oExcel;
        string cCurrency = "";
        uint nRow;
        bool lFound;
        bool lOk;
        XSharp.__Array aData;
        OfferedArticle oOfferedArticle;
        string cBuffer = "";
        string cFailureBuffer = "";
        OfferedArticle oOfferedFirstArticle = null;
        TenderArticle oArticle = null;
        string cSql;
        SQLQuery oSql;

        if (oOffer == null)
        {
            new VO.ErrorBox(XSharp.__Usual._NIL, "Empty offer - unable to read sheet").Show();
            return false;
        }

        // An empty file name opens a picker; if it still yields no name, the import ends as a
        // success.
        if (XSharp.RT.Functions.Empty(cFileName))
        {
            oFileDialog = new VO.OpenDialog(XSharp.__Usual._NIL, "");
            oFileDialog.SetStyle(OFN_ALLOWMULTISELECT, false);
            oFileDialog.SetStyle(OFN_SHOWHELP, false);
            oFileDialog.SetStyle(OFN_ENABLESIZING, true);
            oFileDialog.SetFilter(new XSharp.__Array(new XSharp.__Usual[] { "*.XLS;*.XLSX" }), new XSharp.__Array(new XSharp.__Usual[] { Language.GetLang("LANG_EXCEL_FILE") }), 1);
            oFileDialog.Show(3);
            cFileName = oFileDialog.FileName;
        }

        if (XSharp.RT.Functions.Empty(cFileName))
        {
            return true;
        }

        oExcel = new ExcelReader(cFileName);
        if (!oExcel.Start())
        {
            return false;
        }

        cCurrency = oProject.AppData.GetPreferenceValue("default-currency");

        // Starts at 5 and is incremented before the first read, so data is read from row 6.
        nRow = 5;
        lFound = true;
        lOk = true;

        while (lFound)
        {
            nRow++;

            // Reads 13 columns. Position 1 is the article number; positions 6 to 12 hold the
            // supplier's values, price and currency.
            aData = oExcel.ReadRow((int)nRow, 1, 13);

            // An empty result aborts the whole import with false, and the failure log is never
            // shown.
            if (XSharp.RT.Functions.Empty(aData))
            {
                oExcel.Quit();
                return false;
            }

            cBuffer = Library_XSharp.Functions.FromDBToString(aData[1]);

            //	Check if the data columns are all empty. If so, we consider this end of data
            bool lHasData = false;
            int nLength = (int)XSharp.RT.Functions.ALen(aData);
            // Positions 1 through 11 are tested, stopping at the array length; the first non-blank
            // value after trimming marks the row as data.
            for (int nCol = 1; nCol < 12 && nCol < nLength; nCol++)
            {
                string cValue = XSharp.Core.Functions.Trim(Library_XSharp.Functions.FromDBToString(aData[nCol]));
                if (!string.IsNullOrEmpty(cValue))
                {
                    lHasData = true;
                    break;
                }
            }
            if (!lHasData)
            {
                // The first blank row ends the loop; rows below it are never read.
                lFound = false;
                continue;
            }

            // A row with an article number starts a new article; a row without one attaches to the
            // last article found.
            if (!XSharp.RT.Functions.Empty(cBuffer))
            {
                //	Get local article no to which we add offered article

                cSql = "SELECT article_id FROM tender_article ta JOIN article a USING (article_id) WHERE a.article_func_no=? AND ta.tender_id=?";
                // Maps the sheet's article number to an article of the offer's tender.
                oSql = new SQLQuery(cSql, new XSharp.__Array(new XSharp.__Usual[] { cBuffer, oOffer.TenderID }), false);
                // A failed query stops the loop and makes the method return false; earlier saved
                // rows are not undone here.
                if (!oSql.Success)
                {
                    oSql.Close();
                    lFound = false;
                    lOk = false;
                    continue;
                }
                // For an unknown article the row is logged and skipped, and the previous article
                // is forgotten. Following rows without a number then become new offered articles
                // with no article instead of alternatives.
                if (oSql.RowCount == 0)
                {
                    oSql.Close();
                    oOfferedFirstArticle = null;
                    oArticle = null;
                    cFailureBuffer += Library_XSharp.Functions.StringMergeArray(Language.GetLang("LANG_IMPORT_ERR_UNABLE_TO_GET_ARTICLE") + "\r\n", new XSharp.__Array(new XSharp.__Usual[] { nRow, cBuffer }));
                    continue;
                }
                int nArticleID;
                // The first column of the first row is used; if several articles match, only that
                // one counts.
                nArticleID = (int)oSql.FieldGet(1);
                oSql.Close();

                oArticle = new TenderArticle(oProject, nArticleID, oOffer.Tender, false);

                //	get offered article by article no. and tender and supplier
                cSql = "SELECT oa.offered_article_id, oa.supplier_id, oa.manufacturer_id, oa.tender_id, oa.article_id, " +
                    "oa.price as oa_price, oa.currency, oa.article_no, oa.article_name, oa.article_model, " +
                    "oa.fabricate, oa.comment AS offered_comment, oa.evaluation, oa.alternative_to, oa.alternative_no, " +
                    "oa.oa_status, oa.part_of, a_part_of.article_func_no||COALESCE('.'||oa_part_of.alternative_no,'') AS part_of_func_no, " +
                    "evaluation_sum(oa.offered_article_id) AS evaluation_sum, " +
                    "m.name as manufacturer_name, " +
                    " offered_article_price_correction(oa.offered_article_id) AS sum_price_corrections, " +
                    "value_to_base_currency(oa.price, oa.currency) AS currency_calculated_price, " +
                    "present_value(oa.offered_article_id) AS present_value " +
                    " FROM offered_article oa JOIN tender_article ta USING (article_id, tender_id) " +
                    "JOIN article a USING (article_id) " +
                    "LEFT JOIN offered_article oa_part_of ON (oa.part_of = oa_part_of.offered_article_id) " +
                    "LEFT JOIN supplier m ON (m.supplier_id=oa.manufacturer_id) " +
                    "LEFT JOIN article a_part_of ON (oa_part_of.article_id=a_part_of.article_id) " +
                    "WHERE a.article_func_no=? AND ta.tender_id=? AND oa.supplier_id=? AND oa.alternative_to IS NULL";
                // Looks up the supplier's main offered article (alternative_to IS NULL) for this
                // article; parameters bind as article number, tender id, supplier id.
                oSql = new SQLQuery(cSql, new XSharp.__Array(new XSharp.__Usual[] { cBuffer, oOffer.Tender.ID, oOffer.Supplier.ID }), false);
                if (!oSql.Success)
                {
                    oSql.Close();
                    lFound = false;
                    lOk = false;
                    continue;
                }
                // With no existing offer the row becomes a new main offered article with id 0, and
                // later rows without a number become its alternatives.
                if (oSql.RowCount == 0)
                {
                    oOfferedArticle = new OfferedArticle(0, oProject, oOffer, oArticle);
                    oOfferedFirstArticle = oOfferedArticle;
                }
                else
                {
                    //	should be just one row, so we pick first one

                    oOfferedArticle = new OfferedArticle((int)oSql.FieldGetByName("offered_article_id"), oProject, oOffer, oArticle);
                    // The existing main offer is loaded, but the row's values go onto the object
                    // that AddAlternative returns. oOfferedFirstArticle still refers to the loaded
                    // main offer.
                    oOfferedArticle.Load(oSql);
                    oOfferedFirstArticle = oOfferedArticle;
                    oOfferedArticle = oOfferedArticle.AddAlternative();
                }
                oSql.Close();
            }
            else
            {
                if (oOfferedFirstArticle != null)
                {
                    // A row without an article number is an alternative to the main offer of the
                    // most recent article.
                    oOfferedArticle = oOfferedFirstArticle.AddAlternative();
                }
                else
                {
                    // Reached when no article row has been matched yet, or after an unknown
                    // article; in both cases oArticle is null too.
                    oOfferedArticle = new OfferedArticle(0, oProject, oOffer, oArticle);
                }
            }

            // Positions 6 to 10 match the export's supplier article no, supplier model name,
            // model, manufacturer and comment columns.
            oOfferedArticle.ModelNo = Library_XSharp.Functions.FromDBToString(aData[6]);
            oOfferedArticle.Name = Library_XSharp.Functions.FromDBToString(aData[7]);
            oOfferedArticle.ModelName = Library_XSharp.Functions.FromDBToString(aData[8]);
            oOfferedArticle.Fabricate = Library_XSharp.Functions.FromDBToString(aData[9]);
            oOfferedArticle.Comment = Library_XSharp.Functions.FromDBToString(aData[10]);

            // Excel gives a typed price as a number, which Val keeps; a text price is parsed.
            oOfferedArticle.Price = XSharp.RT.Functions.Val(aData[11]);

            // A blank currency falls back to the default currency and is logged with the row, the
            // default currency and the article number.
            if (XSharp.RT.Functions.Empty(Library_XSharp.Functions.FromDBToString(aData[12])))
            {
                cFailureBuffer += Library_XSharp.Functions.StringMergeArray(Language.GetLang("LANG_IMPORT_ERR_EMPY_CURRENCY") + "\r\n", new XSharp.__Array(new XSharp.__Usual[] { nRow, cCurrency, cBuffer }));
                oOfferedArticle.Currency = cCurrency;
            }
            else
            {
                oOfferedArticle.Currency = Library_XSharp.Functions.FromDBToString(aData[12]);
            }

            // A failed save is logged and the loop goes on with the next row.
            if (!oOfferedArticle.Save())
            {
                cFailureBuffer += Library_XSharp.Functions.StringMergeArray(Language.GetLang("LANG_IMPORT_ERR_UNABLE_TO_SAVE") + "\r\n", new XSharp.__Array(new XSharp.__Usual[] { nRow, cBuffer }));
            }
        }

        // All per-row problems are shown together in one log after the loop.
        if (cFailureBuffer.Length > 0)
        {
            MLInfoLogBox oDlg;
            oDlg = new MLInfoLogBox(XSharp.__Usual._NIL, Language.GetLang("LANG_LOG"), cFailureBuffer);
            oDlg.Show(3);
        }

        // Reached when the loop ends at a blank row and also after a failed lookup query.
        oExcel.Quit();

        return lOk;
    }
}
