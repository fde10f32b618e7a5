/*
 * Provides the shared setup for dialogs that import article-related files from a folder.
 * Initialize lays out the folder picker and the import options. LoadArticleMaps then indexes every
 * article in the database by whichever identifier the user picked. Initialize must run first,
 * because LoadArticleMaps reads the current text of the combo box that Initialize creates. Derived
 * dialogs supply the labels for the delete-existing checkbox and the comment field, and use
 * oAllArticles to look up articles by the identifying value found in their files.
 */
using System;
using System.Collections.Generic;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Torvoza.Galtenix.Library;


public abstract class ArticleImporterDialog: FileImportDialog
{
    protected GUIElementComboBox oArticleOptions;
    protected GUIElementLogical oGEDeleteExisting;
    protected GUIElementText oGESplitChar;
    protected GUIElementText oGEComment;
    /// <summary>
    /// Maps each identifier value to an array of every article carrying it, so a value shared by
    /// several articles yields all of them rather than only the last one read.
    /// </summary>
    protected Dictionary<string, XSharp.__Array> oAllArticles;
    /// <summary>
    /// These localized labels serve as both the display text and the value of the combo entries,
    /// and LoadArticleMaps compares the selected text against them to pick the key field.
    /// </summary>
    private readonly string OPTION_ARTICLE_BIM_ID = Languages.Language.GetLang("LANG_BIM_ID");
    private readonly string OPTION_ARTICLE_NAME = Languages.Language.GetLang("LANG_NAME");
    private readonly string OPTION_ARTICLE_NUMBER = Languages.Language.GetLang("LANG_ARTICLE_NO");
    private readonly string OPTION_ARTICLE_REFERENCE = Languages.Language.GetLang("LANG_REFERENCE");

    public ArticleImporterDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    protected void Initialize(string cDeleteExistingLabel, string cCommentLabel)
    {
        this.Size = new Dimension(500, 300);

        DynamicGUIDrawer oDrawer;
        DrawerProperties oDrawerProperties;
        BoundingBox oBBox;

        int nUsedWidth = 250;
        // Width left for the wide input fields after the 250-unit label column and 32 units of
        // margin; for a canvas 480 units wide this gives 480 - 250 - 22 - 10 = 198.
        int nAdjustedWidth = (int)(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.CanvasArea), "width") - nUsedWidth - 22 - 10);

        oDrawerProperties = new DrawerProperties();
        oDrawerProperties.ColumnWidth = new(new XSharp.__Usual[] { nUsedWidth});
        oDrawerProperties.DrawBorder = true;
        oDrawerProperties.BorderLabel = Languages.Language.GetLang("LANG_FOLDER");
        oDrawer = new DynamicGUIDrawer(new XSharp.__Usual(oDrawerProperties));

        oDrawer.Add(new XSharp.__Usual[] {Languages.Language.GetLang("LANG_SELECT_FOLDER"),
                                                                                        this.oGEFolderButton = new GUIElementButton("ChooseFolder", 2, "", "", new Dimension(nAdjustedWidth, 20))});
        oDrawer.Add(new XSharp.__Usual[] { Languages.Language.GetLang("LANG_INCLUDE_SUB_DIRECTORIES"),
                                                                                        this.oGEIncludeSubDirs                  = new GUIElementLogical()});

        // The folder group is anchored 10 units in from the canvas top, and its returned bounding
        // box is used below to position the options group.
        oBBox = oDrawer.Draw(new XSharp.__Usual[] { this, new Point(5, XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.CanvasArea), "Top") - 10)});


        // Reuses the same properties object, so the options group keeps the 250-unit column and
        // the border, and only its caption changes.
        oDrawerProperties.BorderLabel = Languages.Language.GetLang("LANG_SELECT_OPTIONS");
        oDrawer = new DynamicGUIDrawer(new XSharp.__Usual(oDrawerProperties));

        XSharp.__Array aArticleTypes = new();
        XSharp.RT.Functions.AAdd(aArticleTypes, new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_NUMBER, OPTION_ARTICLE_NUMBER }));
        XSharp.RT.Functions.AAdd(aArticleTypes, new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_NAME, OPTION_ARTICLE_NAME }));
        XSharp.RT.Functions.AAdd(aArticleTypes, new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_BIM_ID, OPTION_ARTICLE_BIM_ID }));
        XSharp.RT.Functions.AAdd(aArticleTypes, new XSharp.__Array(new XSharp.__Usual[] { OPTION_ARTICLE_REFERENCE, OPTION_ARTICLE_REFERENCE }));

        oArticleOptions = new GUIElementComboBox(aArticleTypes, 4, new Dimension(210, 20), "", false);
        // Article number is preselected, so LoadArticleMaps keys by article number unless the user
        // changes the choice.
        this.oArticleOptions.DefaultVal = this.OPTION_ARTICLE_NUMBER;

        oDrawer.Add(Languages.Language.GetLang("LANG_IDENTIFICATION_OPTION_FOR_ARTICLE"),
            this.oArticleOptions);

        oDrawer.Add(Languages.Language.GetLang("LANG_SPLIT_CHAR"),                  
                                                                                        this.oGESplitChar           = new GUIElementText(new Dimension(20,20)));

        oDrawer.Add(cDeleteExistingLabel,                  
                    this.oGEDeleteExisting = new GUIElementLogical());

        oDrawer.Add(cCommentLabel,                  
                                                                                        this.oGEComment          = new GUIElementText(new Dimension(nAdjustedWidth, 20)));

        // Placed at the first group's left edge and 10 units beyond its bottom edge, so the two
        // bordered groups stack without overlapping.
        oDrawer.Draw(new XSharp.__Usual[] { this, new Point(oBBox.Left, oBBox.Bottom - 10)});

        this.AddButtons(false);
    }
    protected void LoadArticleMaps()
    {
        SQLQuery oSQLResult;
        Article oArticle;

        string cKey = "";
        this.oAllArticles = new();

        // Read once before the loop, so every article is keyed by the same field.
        string selectedArticleValue = ((VO.ComboBox)this.oArticleOptions.Control).CurrentItem;

        // Loads every article row; because of ORDER BY article_func_no, articles sharing a key
        // appear in their array in function-number order.
        oSQLResult = new SQLQuery("SELECT a.*, n.name as nkkn_name, n.description as nkkn_description, tendergroup_name(a.tender_id) as tender_level_name, (select count(*) > 0 from article_file_map file where file.article_id = a.article_id) as has_docs, (SELECT count(*) FROM article_image img WHERE img.article_id=a.article_id) as image_count  FROM article a LEFT JOIN nkkn_group n ON a.nkkn_group=n.code  ORDER BY article_func_no");
        // On query failure oAllArticles stays the empty dictionary created above, so later lookups
        // simply find nothing.
        if (!oSQLResult.Success)
        {
            oSQLResult.Close();
            return;
        }
        while (!oSQLResult.EOF)
        {
            oArticle = new Article(Library_XSharp.Functions.FromDBToInt(oSQLResult.FieldGetByName("article_id")), this.oProject, oSQLResult, true);
            
            if (selectedArticleValue == OPTION_ARTICLE_NUMBER)
            {
                cKey = oArticle.ArticleNumber;
            }
            else if (selectedArticleValue == OPTION_ARTICLE_NAME)
            {
                cKey = oArticle.Name;
            }
            else if(selectedArticleValue == OPTION_ARTICLE_BIM_ID)
            {
                cKey = oArticle.BimID;
            }
            else if(selectedArticleValue == OPTION_ARTICLE_REFERENCE)
            {
                cKey = oArticle.PriceReference;
            }

            // A repeated key appends to the existing array; for example, two articles with the
            // same name end up as a two-element array under that name.
            if (this.oAllArticles.ContainsKey(cKey))
            {
                XSharp.RT.Functions.AAdd(this.oAllArticles[cKey], new XSharp.__Usual(oArticle));
            }
            else
            {
                this.oAllArticles.Add(cKey, new XSharp.__Array(new XSharp.__Usual[] { new XSharp.__Usual(oArticle) }));
            }

            oSQLResult.Skip();
        }
        oSQLResult.Close();
    }

}
