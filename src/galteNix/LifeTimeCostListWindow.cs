/*
 * Shows an offered article's lifetime costs as one row per year, with one column per cost type and
 * a final sum column, and lets the user generate, edit or delete them. Load stores the article,
 * then BuildListView rebuilds the columns, the context menu and the edit-dialog drawer before the
 * list is refreshed, so the article must be set before BuildListView runs. GenerateLifetimeCosts
 * and DeleteAll change the data through SQL or the article, then reload and call Notify. Notify
 * recalculates the article's prices and passes the event on to the owner. Properties edits one
 * year with the drawer and container built by the last BuildListView.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using Languages;
using static XSharp.RT.Functions;

public class LifeTimeCostListWindow : DBRecordListWindow
{
    /// <summary>
    /// Symbols for menu commands, bound properties and dynamic sends, created once and shared by
    /// all instances.
    /// </summary>
    private static readonly __Symbol symGenerateLifetimeCosts = new __Symbol("GENERATELIFETIMECOSTS");
    private static readonly __Symbol symMenuCommandProperties = new __Symbol("MENUCOMMANDPROPERTIES");
    private static readonly __Symbol symDeleteAll = new __Symbol("DELETEALL");
    private static readonly __Symbol symValue = new __Symbol("VALUE");
    private static readonly __Symbol symYear = new __Symbol("YEAR");
    private static readonly __Symbol symGetCostForType = new __Symbol("GETCOSTFORTYPE");
    private static readonly __Symbol symUpdate = new __Symbol("UPDATE");
    private static readonly __Symbol symNotify = new __Symbol("NOTIFY");

    /// <summary>
    /// Set only by Load; BuildListView shows an error and stops while it is empty.
    /// </summary>
    protected OfferedArticle oOfferedArticle;

    /// <summary>
    /// Both are replaced on every BuildListView and reused by Properties as the edit dialog's
    /// layout and bindings, so the dialog always matches the latest columns.
    /// </summary>
    protected DynamicGUIDrawer oDialogDrawer;
    protected GUIElementDBItemContainer oContainer;

    /// <summary>LifeTimeCostListWindow(oOwner, oProject): empty until Load builds its columns.</summary>
    public LifeTimeCostListWindow(object oOwner, Project oProject)
        : base(oOwner, oProject)
    {
    }

    public override void BuildListView(params __Usual[] a)
    {
        __Array i;
        uint o, l;
        ContextMenu oPropertiesMenu;
        oDialogDrawer = new DynamicGUIDrawer();
        oContainer = new GUIElementDBItemContainer();

        // The drawer and container have already been replaced by empty ones here, so after this
        // early return Properties would open an empty dialog.
        if (Empty(oOfferedArticle))
        {
            new VO.ErrorBox(__Usual._NIL, "LifetimeCostListWindow:BuildListView - empty offered article. Aborting filling.").Show();
            return;
        }

        //Items
        aItems = oOfferedArticle.GetLifetimeCosts();

        oPropertiesMenu = new ContextMenu(new __Array(new __Usual[0]), new __Usual(oProject), 4, 1);
        // With no costs yet, columns come from the project's configured cost types and only
        // Generate is offered; otherwise they come from the first year's CostTypes, so other years
        // show only the types the first year has.
        if (Empty(aItems))
        {
            i = oProject.VOAppData.LifetimeCostTypes;
            oPropertiesMenu.AddItem(Language.GetLang("LANG_GENERATE_LIFETIME_COSTS"), symGenerateLifetimeCosts, 1, true);
        }
        else
        {
            i = ((LifetimeCostYear)__Usual.ToObject(aItems[0])).CostTypes;
            oPropertiesMenu.AddItem(Language.GetLang("LANG_EDIT_LIFETIME_COST"), symMenuCommandProperties, 1, true);
            oPropertiesMenu.AddItem(Language.GetLang("LANG_DELETE"), symDeleteAll, 1, true);
        }

        oListView.ContextMenu = new __Usual(oPropertiesMenu);

        // The year column always comes first, so column index 0 is the year.
        this.aListViewColumFields = new __Array(new __Usual[] { "Year" });
        this.aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_YEAR") });

        // Drawer
        oDialogDrawer.Add(new __Usual[] { Language.GetLang("LANG_YEAR"), oContainer.bindOnlyRead(new GUIElementNumeric(3, 0, __Usual._NIL, new __Usual(new VO.Dimension(90, 20))), symValue, symYear) });

        o = ALen(i);
        for (l = 1; l <= o; l++)
        {
            // A cost-type column's field is an array holding the GETCOSTFORTYPE symbol and the
            // type name rather than a plain field name; the matching dialog field binds to
            // CostForType with the same type name.
            AAdd(aListViewColumFields, new __Array(new __Usual[] { 1, symGetCostForType, i[(int)l - 1] }));
            AAdd(aListViewColumNames, i[(int)l - 1]);

            // Drawer
            oDialogDrawer.Add(new __Usual[] { i[(int)l - 1], oContainer.bindMethod(new GUIElementNumeric(__Usual._NIL, __Usual._NIL, new __Usual(new priceFieldSpec()), new __Usual(new VO.Dimension(90, 20))), symValue, "CostForType", i[(int)l - 1]) });
        }

        // The sum column always comes last, after all cost types.
        AAdd(aListViewColumFields, "SumCost");
        AAdd(aListViewColumNames, Language.GetLang("LANG_SUM"));

        // One year column, o type columns and one sum column; for example, 3 cost types give 5
        // columns at indexes 0 to 4.
        aListViewColumType = ArrayCreate(o + 2);
        aListViewColumWidth = ArrayCreate(o + 2);

        // Every column is first marked as a price column; the next step then changes the year
        // column at index 0 to numeric.
        AFill(aListViewColumType, "Price", __Usual._NIL, __Usual._NIL);
        AFill(aListViewColumWidth, 8, __Usual._NIL, __Usual._NIL);

        aListViewColumType[0] = "N";

        // The old columns are removed before the base class builds new ones, because the set of
        // cost types can change between loads.
        this.DeleteAllColumns();
        base.BuildListView();

        return;
    }

    /// <summary>
    /// Deletes every year of the article, not just the selected row.
    /// </summary>
    public override void Delete(params __Usual[] a)
    {
        this.DeleteAll();

        return;
    }

    public virtual void DeleteAll(params __Usual[] a)
    {
        // Nothing happens when there are no costs or the user does not confirm. After a delete,
        // the reload builds the columns again from the project's cost types.
        if (!Empty(aItems))
        {
            if (Library_XSharp.Functions.YesNoBox("", Language.GetLang("LANG_CONFIRM_DELETE_LIFETIME_COST"), this))
            {
                oOfferedArticle.DeleteLifetimeCosts();
                Load(oOfferedArticle);
                this.Notify(symUpdate);
            }
        }

        return;
    }

    public override void DoOpen(DBRecord oItem)
    {
        this.Properties(oItem);
        return;
    }

    public virtual void GenerateLifetimeCosts(params __Usual[] a)
    {
        // Costs can only be generated when none exist yet.
        if (!Empty(aItems))
        {
            Library_XSharp.Functions.ErrorMsgBox("", Language.GetLang("LANG_DELETE_LIFETIME_COSTS_FIRST"), this);
            return;
        }

        __Array i, l;
        uint o, r;
        DynamicGUIDialog x;
        DynamicGUIDrawer y = new DynamicGUIDrawer();

        GUIElement oYearElement = new GUIElementNumeric(3, 0, __Usual._NIL, new __Usual(new VO.Dimension(90, 20)));
        // The number of years defaults to the tender article's lifetime.
        oYearElement.DefaultVal = (__Usual)oOfferedArticle.TenderArticle.Lifetime;
        y.Add(new __Usual[] { Language.GetLang("LANG_YEAR"), new __Usual(oYearElement) });

        i = oProject.VOAppData.LifetimeCostTypes;
        r = ALen(i);
        for (o = 1; o <= r; o++)
        {
            // The fields are added in the same order as the project's cost types, so Values[0]
            // holds the years and Values[o] holds the default for type o. For types A and B,
            // Values is {years, defaultA, defaultB}.
            y.Add(new __Usual[] { Language.GetLang("LANG_DEFAULT_VALUE") + " - " + i[(int)o - 1], new __Usual(new GUIElementNumeric(__Usual._NIL, __Usual._NIL, new __Usual(new priceFieldSpec()), new __Usual(new VO.Dimension(90, 20)))) });
        }

        x = new DynamicGUIDialog(new __Usual(this), 1, Language.GetLang("LANG_GENERATE_LIFETIME_COSTS"), new __Usual(y));
        x.Show();

        if (x.Result == 1)
        {
            l = x.Values;
            int iYears = (int)l[0];
            // When the years are zero or fewer, the same dialog opens again from inside this call,
            // and the return stops this call from going on to generate.
            if (iYears <= 0)
            {
                Library_XSharp.Functions.InformationBox("", Language.GetLang("LANG_LIFETIME_COST_YEARS_MUST_BE_AT_LEAST_ONE_YEAR"), this);
                this.GenerateLifetimeCosts();
                return;
            }

            // The database function creates the cost rows for the article and the number of years.
            // If it fails, the method returns without reloading.
            string cSql = "SELECT generate_lifetimecost(?,?)";
            SQLQuery oQuery = new SQLQuery(cSql, new __Array(new __Usual[] { (__Usual)oOfferedArticle.ID, iYears }), false);

            if (!oQuery.Success)
            {
                oQuery.Close();
                return;
            }

            oQuery.Close();

            for (o = 1; o <= r; o++) // set default values
            {
                // A type left empty keeps the generated price. A non-empty default sets the price
                // of that type for every year of the article.
                if (!Empty(l[(int)o]))
                {
                    cSql = "UPDATE article_lifetime_cost SET price=? WHERE offered_article_id=? AND type=?";
                    oQuery = new SQLQuery(cSql, new __Array(new __Usual[] { l[(int)o], (__Usual)oOfferedArticle.ID, i[(int)o - 1] }), false);

                    if (!oQuery.Success)
                    {
                        oQuery.Close();
                        // When one update fails, the rest are skipped, but the list is still
                        // reloaded and Notify is still called.
                        break;
                    }

                    oQuery.Close();
                }
            }

            this.Load(oOfferedArticle);
            this.Notify(symUpdate);
        }

        return;
    }

    public virtual bool Load(OfferedArticle oItem)
    {
        this.oOfferedArticle = oItem;

        this.BuildListView();
        this.RefreshListView();

        return true;
    }

    /// <summary>
    /// The first argument is the event and NIL when none is given. Prices are recalculated on every
    /// call, whatever the event. The owner is called, with this window as the second argument, only
    /// when it has a Notify method.
    /// </summary>
    public virtual __Usual Notify(params __Usual[] a)
    {
        __Usual sEvent;
        if ((a == null ? 0 : a.Length) < 1)
        {
            sEvent = __Usual._NIL;
        }
        else
        {
            sEvent = a[0];
        }

        // calculate prices
        this.oOfferedArticle.UpdatePrices();

        // notify owner to refresh window
        if (IsMethod(__Usual.ToObject(this.Owner), (string)symNotify))
        {
            Send(this.Owner, symNotify, sEvent, new __Usual(this));
        }

        return __Usual._NIL;
    }

    public virtual DBRecord MenuCommandProperties(params __Usual[] a)
    {
        // A null item makes Properties use the selected row.
        return this.Properties(null);
    }

    public override DBRecord Properties(DBRecord oItem)
    {
        // When no item is given, the selected row is used; with neither, no dialog opens.
        if (Empty(oItem))
        {
            oItem = this.GetSelectedDBRecord();
        }

        if (!Empty(oItem))
        {
            DynamicDrawerDBRecordDialog oPW;
            oPW = new DynamicDrawerDBRecordDialog(this, this.oDialogDrawer, this.oContainer, oItem, Language.GetLang("LANG_LIFETIME_COST"));
            oPW.Show();

            // Only OK (result 1) recalculates prices and updates the row. The item is returned
            // whether the dialog was confirmed or not.
            if (oPW.Result == 1)
            {
                this.Notify(symUpdate, new __Usual(oItem));
                this._UpdateItem(oItem, symUpdate);
            }
        }
        return oItem;
    }
}
