/*
 * Shows, for an order, one row per accumulated article, with offered-article details beside the
 * ordered quantity and the number of individuals registered for it. The constructor fills the
 * parallel column arrays (fields, captions, widths, types) and then builds the list view.
 * GetImageIndex marks each row by comparing those two counts.
 */
using Torvoza.Galtenix.Dal;

using Languages;
using galteNix;
using XSharp;
using Torvoza.Galtenix.Classes;

public class OrderAggregatedIndividualWindow : AggregatedIndividualWindow
{
    public override int GetImageIndex(DBRecord oItem)
    {
        OrderOccurrenceAccumulated oOccurrenceAccumulated = (OrderOccurrenceAccumulated)oItem;
        // Each row is cast to OrderOccurrenceAccumulated. A row whose Quantity equals
        // IndividualCount gets image 8, any other row 7; for example, 5 ordered with 5 individuals
        // gives 8, and 5 with 3 gives 7.
        return oOccurrenceAccumulated.Quantity == oOccurrenceAccumulated.IndividualCount ? 8 : 7;
    }

    public OrderAggregatedIndividualWindow(__Usual oOwner, __Usual oProject, Domain.EquipmentListType oListType)
    : base(oOwner, oProject, oListType)
    {
        // The first seven entries pair f._offeredarticle with a property name, and the last two
        // name fields of the row itself. Captions below follow the same order.
        aListViewColumFields = new __Array(new __Array(2, f._offeredarticle, "TenderArticleNumber")
         , new __Array(2, f._offeredarticle, "TenderArticleName")
         , new __Array(2, f._offeredarticle, "TenderArticleBimId")
         , new __Array(2, f._offeredarticle, "ModelNo")
         , new __Array(2, f._offeredarticle, "Name")
         , new __Array(2, f._offeredarticle, "BudgetGroup")
         , new __Array(2, f._offeredarticle, "Responsibility")
         , "Quantity"
         , "IndividualCount"
         );

        aListViewColumNames = new __Array(
              Language.GetLang("LANG_ARTICLE_NO") + ":"
              , Language.GetLang("LANG_NAME") + ":"
               , Language.GetLang("LANG_BIM_ID") + ":"
              , Language.GetLang("LANG_SUPPLIER_ARTICLE_NO") + ":"
              , Language.GetLang("LANG_SUPPLIERS_MODEL_NAME") + ":"
              , Language.GetLang("LANG_BUDGETGROUP") + ":"
              , Language.GetLang("LANG_RESPONSIBILITY") + ":"
              , Language.GetLang("LANG_QUANTITY") + ":"
              , Language.GetLang("LANG_INDIVIDUALS") + ":"
              );
        aListViewColumWidth = new __Array(8
                        , 20
                        , 12
                        , 8
                        , 10
                        , 12
                        , 8
                        , 8
                        , 8
                        , 9
                    );

        // Only the two count columns, Quantity and IndividualCount, carry the type "I"; the text
        // columns are left blank.
        aListViewColumType = new __Array(""
                        , ""
                        , ""
                        , ""
                        , ""
                        , ""
                        , ""
                        , "I"
                        , "I"
                    );
        // The list view is built only after all column arrays above are assigned.
        BuildListView();
    }
}
