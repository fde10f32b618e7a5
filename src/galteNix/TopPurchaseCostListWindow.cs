/*
 * An abstract list window that shows purchase cost sums for a project. The cost columns are built
 * as SQL text, and each one goes through _AddPriceColumn. That method adds the column to the
 * select text, ORs its "greater than zero" test into a HAVING condition, and appends its field,
 * caption, width and type to the list-view column arrays. _AddCommonAgreementCosts and
 * _AddCommonOrderCosts decide from the Show flags which columns to add. Load runs the select with
 * HAVING and the order-by text, passing the project number as parameter, and fills the list. Each
 * Show setter that changes a flag marks the layout changed and reloads at once.
 */
using VO;
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;
using static XSharp.RT.Functions;

   public abstract class TopPurchaseCostListWindow : ListWindow
   {
      protected Project oProject = null;

      protected bool lShowOptionCosts = false;
      protected bool lShowManuallBudgetCosts = false;
      protected bool lShowBalanceCosts = false;
      /// <summary>
      /// Set by every Show setter so that the next Load rebuilds the list view before querying.
      /// </summary>
      protected bool lLayoutChanged = false;
      protected bool lShowOwnerCosts = false;

      /// <summary>
      /// Must already hold the start of the select when columns are added, because each column
      /// appends ", expression AS alias" to it.
      /// </summary>
      protected string cGetCostsQuery;
      /// <summary>
      /// The OR of all columns' "expression &gt; 0" tests, so a group row is kept only when at
      /// least one cost column is positive.
      /// </summary>
      protected string cHavingQueryPart;
      /// <summary>
      /// Appended directly after the HAVING part, so it has to carry its own ORDER BY keyword and
      /// leading space.
      /// </summary>
      protected string cCostQueryOrderBy;

      [ClipperCallingConvention(new string[] { })]
      public virtual void _AddCommonAgreementCosts(params __Usual[] args)
      {
         string cCostsOfOrderArticlesBuy;
         string cCostsOfOrderArticlesOptions;

         string cCostsOfOrderArticlesBuyColumn = "";
         string cCostsOfOrderArticlesBuyOfColumn = "";

         string cQueryQuantityArticlesBuyBudget;
         string cQueryQuantityArticlesOptionBudget;

         string cQueryQuantityArticlesBuyOff = "";
         string cQueryQuantityArticlesOptionON = "";

         //Hvis Tildelt er på
         if (lShowOwnerCosts)
         {
            cQueryQuantityArticlesBuyOff = "CASE WHEN oc.owner = owner.name OR (oc.owner IS NULL and owner.name IS NULL) THEN oc.quantity ELSE 0 END";
            cQueryQuantityArticlesOptionON = "CASE WHEN oc.owner = owner.name OR (oc.owner IS NULL and owner.name IS NULL) THEN oc.quantity_option ELSE 0 END";
         }
         else
         {
            cQueryQuantityArticlesBuyOff = "oc.quantity";
            cQueryQuantityArticlesOptionON = "oc.quantity_option";
         }
         
         //Kostnad av artikler i erfaring
         _AddPriceColumn("COALESCE(sum(ta.price*" + cQueryQuantityArticlesBuyOff + "),0)", "cost_tender", Language.GetLang("LANG_VALUE_OF_ARTICLES_IN_TENDER_BUY"));

         // The tender columns use the oc quantities. For price 10, quantity 3 and quantity_option
         // 2 this gives cost_tender 30, cost_option 20 and cost_tender_sum 50.
         if (lShowOptionCosts)
         {
            _AddPriceColumn("COALESCE(sum(ta.price*" + cQueryQuantityArticlesOptionON + "),0)", "cost_option", Language.GetLang("LANG_VALUE_OF_ARTICLES_IN_TENDER_OPTION"));

            _AddPriceColumn("COALESCE(sum(ta.price*" + cQueryQuantityArticlesBuyOff + "),0) + COALESCE(sum(ta.price*" + cQueryQuantityArticlesOptionON + "),0)", "cost_tender_sum", Language.GetLang("LANG_VALUE_OF_ARTICLES_IN_TENDER_BUY_OPTION"));
         }

         //Hvis tildeelt er på
         if (lShowOwnerCosts)
         {
            cQueryQuantityArticlesBuyOff = "CASE WHEN ao.owner = owner.name OR (ao.owner IS NULL and owner.name IS NULL) THEN ao.quantity ELSE 0 END";
            cQueryQuantityArticlesOptionON = "CASE WHEN ao.owner = owner.name OR (ao.owner IS NULL and owner.name IS NULL) THEN ao.quantity_option ELSE 0 END";
         }
         else
         {
            cQueryQuantityArticlesBuyOff = "ao.quantity";
            cQueryQuantityArticlesOptionON = "ao.quantity_option";
         }

         // The budget sums use the oata price. The actual agreement sums further down use the oa
         // price converted with value_to_base_currency.
         cQueryQuantityArticlesBuyBudget = "COALESCE(sum(oata.price * " + cQueryQuantityArticlesBuyOff + "),0)";
         cQueryQuantityArticlesOptionBudget = "COALESCE(sum(oata.price * " + cQueryQuantityArticlesOptionON + "),0)";
         // The budget buy plus budget option sum, which feeds sum_agreement_budget_sum and the
         // total balance.
         cCostsOfOrderArticlesOptions = cQueryQuantityArticlesBuyBudget + " + " + cQueryQuantityArticlesOptionBudget;


         //Budsjettert antatt kostnad av artikler i Avtaler
         _AddPriceColumn(cQueryQuantityArticlesBuyBudget, "sum_agreement_budget", Language.GetLang("LANG_BUDGET_VALUE_OF_ARTICLES_IN_AGREEMENT_BUY"));

         if (lShowOptionCosts)
         {
            _AddPriceColumn(cQueryQuantityArticlesOptionBudget, "sum_option_agreement_budget", Language.GetLang("LANG_BUDGET_VALUE_OF_ARTICLES_IN_AGREEMENT_OPTION"));

            _AddPriceColumn(cCostsOfOrderArticlesOptions, "sum_agreement_budget_sum", Language.GetLang("LANG_BUDGET_VALUE_OF_ARTICLES_IN_AGREEMENT_BUY_OPTION"));
         }

         cCostsOfOrderArticlesBuyColumn = "COALESCE(sum(value_to_base_currency(oa.price, oa.currency)*" + cQueryQuantityArticlesBuyOff + "),0)";
         cCostsOfOrderArticlesBuyOfColumn = "COALESCE(sum(value_to_base_currency(oa.price, oa.currency)*" + cQueryQuantityArticlesOptionON + "),0)";

         // The actual buy plus actual option sum.
         cCostsOfOrderArticlesBuy = cCostsOfOrderArticlesBuyColumn + " + " + cCostsOfOrderArticlesBuyOfColumn;

         _AddPriceColumn(cCostsOfOrderArticlesBuyColumn, "sum_quantity_agreement", Language.GetLang("LANG_VALUE_OF_ARTICLES_IN_AGREEMENTS_BUY"));

         if (lShowOptionCosts)
         {
         	_AddPriceColumn(cCostsOfOrderArticlesBuyOfColumn, "sum_option_agreement", Language.GetLang("LANG_VALUE_OF_ARTICLES_IN_AGREEMENTS_OPTION"));
         
         	_AddPriceColumn(cCostsOfOrderArticlesBuy, "sum_agreement_sum", Language.GetLang("LANG_VALUE_OF_ARTICLES_IN_AGREEMENTS_BUY_OPTION"));
         }

         // A balance is budget minus actual, so budget 500 against actual 420 shows 80. The total
         // balance is (budget buy + budget option) - (actual buy + actual option).
         if (lShowBalanceCosts)
         {
            _AddPriceColumn(cQueryQuantityArticlesBuyBudget + " - " + cCostsOfOrderArticlesBuyColumn, "balance_agreement", Language.GetLang("LANG_BALANCE_IN_AGREEMENT_BUY"));
            
            if(lShowOptionCosts)
            {
            	_AddPriceColumn(cQueryQuantityArticlesOptionBudget + " - " + cCostsOfOrderArticlesBuyOfColumn, "balance_agreement_options", Language.GetLang("LANG_BALANCE_IN_AGREEMENT_OPTION"));
            
            	_AddPriceColumn("(" + cCostsOfOrderArticlesOptions + ") - (" + cCostsOfOrderArticlesBuy + ")", "sum_balance_agreement", Language.GetLang("LANG_BALANCE_IN_AGREEMENT_BUY_OPTION"));
            }
         }
      }

      [ClipperCallingConvention(new string[] { })]
      public virtual void _AddCommonOrderCosts(params __Usual[] args)
      {
         string cQueryCostArticlesBudget;
         string cQueryCostArticlesOrder;
         string cQueryCostArticlesOrderAddition;
         string cQueryOwnerOrder = "";

         // Order costs use the oo quantity, filtered by owner in the same way as the agreement
         // costs.
         if (lShowOwnerCosts)
         {
            cQueryOwnerOrder = "CASE WHEN oo.owner = owner.name OR (oo.owner IS NULL and owner.name IS NULL) THEN oo.quantity ELSE 0 END";
         }
         else
         {
            cQueryOwnerOrder = "oo.quantity";
         }

         //Budsjettert antatt kostnad av artikler i Bestillinger
         cQueryCostArticlesBudget = "COALESCE(sum(oata.price * " + cQueryOwnerOrder + "),0)";
         // The order budget prices the oo quantity with oata.price, while sum_quantity_order
         // prices the same quantity with the converted oa.price.
         _AddPriceColumn(cQueryCostArticlesBudget, "sum_quantity_order_budget", Language.GetLang("LANG_BUDGET_VALUE_OF_ARTICLES_IN_ORDER"));
         
         //Kostnad av artikler i faktiske Bestillinger
         cQueryCostArticlesOrder = "COALESCE(sum(value_to_base_currency(oa.price, oa.currency)*" + cQueryOwnerOrder + "),0)";
         _AddPriceColumn(cQueryCostArticlesOrder, "sum_quantity_order", Language.GetLang("LANG_VALUE_OF_ORDERS"));

         //Differanse mellom planlagt og faktisk kostnad av bestillinger
         if (lShowBalanceCosts)
         {
            _AddPriceColumn(cQueryCostArticlesBudget + " - " + cQueryCostArticlesOrder, "sum_balance_order", Language.GetLang("LANG_BALANCE_IN_ORDERS"));
         }

         // The variable is switched to the aoo quantity, so the addition-order column prices aoo
         // quantities with the converted oa2 price.
         if (lShowOwnerCosts)
         {
            cQueryOwnerOrder = "CASE WHEN aoo.owner = owner.name OR (aoo.owner IS NULL and owner.name IS NULL) THEN aoo.quantity ELSE 0 END";
         }
         else
         {
            cQueryOwnerOrder = "aoo.quantity";
         }

         //Kostnad av artikler i tilleggsbestillinger
         cQueryCostArticlesOrderAddition = "COALESCE(sum(value_to_base_currency(oa2.price, oa2.currency)*" + cQueryOwnerOrder + "),0)";
         // sum_orders adds the actual order sum and the addition-order sum, and it always has a
         // column whatever the flags are.
         _AddPriceColumn(cQueryCostArticlesOrderAddition, "sum_quantity_addition_order", Language.GetLang("LANG_VALUE_OF_ADDITTION_ORDERS"));

         //Kostnad av artikler i Bestillinger + tilleggsbestillinger
         _AddPriceColumn(cQueryCostArticlesOrder + " + " + cQueryCostArticlesOrderAddition, "sum_orders", Language.GetLang("LANG_VALUE_OF_ORDERS_AND_ADDITTION_ORDERS"));
      }

      /// <summary>
      /// For a first call with X and a, cGetCostsQuery gains ", X AS a" and cHavingQueryPart
      /// becomes "X &gt; 0". A second call with Y and b makes it "X &gt; 0 OR Y &gt; 0". The four
      /// column arrays grow together, so their indexes stay aligned with the query's columns.
      /// </summary>
      public virtual void _AddPriceColumn(string cQuerySelect, string cQueryGet, string cName)
      {
      	// C# string concatenation treats a null cGetCostsQuery as empty.
      	cGetCostsQuery += ", " + cQuerySelect + " AS " + cQueryGet;
         
      	if (string.IsNullOrEmpty(cHavingQueryPart))
          cHavingQueryPart = cQuerySelect + " > 0";
         else
            cHavingQueryPart += " OR " + cQuerySelect + " > 0";
         
         AAdd(aListViewColumFields, cQueryGet);
         AAdd(aListViewColumNames, cName);
         AAdd(aListViewColumWidth, 10);
         // Every cost column gets width 10 and the type "Price".
         AAdd(aListViewColumType, "Price");
      }

      public virtual bool Load(DBItem oItem, bool lForceReload)
      {
         // The list view is rebuilt from the column arrays only after a Show setter has changed
         // the layout.
         if (lLayoutChanged)
         	BuildListView(new __Usual[0]);

         // HAVING is added only when at least one price column exists. Otherwise the select runs
         // unfiltered.
         string cAddHaving = cHavingQueryPart;
         if(!string.IsNullOrEmpty(cAddHaving))
             cAddHaving = " HAVING " + cAddHaving;

         string cOrderBy = cCostQueryOrderBy;

         // The project number is the only value passed with the query.
         SQLQuery sql = new SQLQuery(cGetCostsQuery + cAddHaving + cOrderBy, new __Array(new __Usual[] { oProject.Number }), false);

         // On failure the query is closed and the list is left unfilled.
         if (!sql.Success)
         {
            sql.Close();
            return false;
         }

         FillListView(sql);
         sql.Close();
         return true;
      }

      public virtual void ShowBalanceCosts(bool lIn)
      {
         // Setting a flag to the value it already has does nothing, so it causes no reload.
         if (lIn != lShowBalanceCosts)
         {
            lShowBalanceCosts = lIn;
            lLayoutChanged = true;
            // The reload passes a null item.
            Load(null, true);
         }
      }

      public virtual void ShowManuallyBudgetCosts(bool lIn)
      {
         if (lIn != lShowManuallBudgetCosts)
         {
            lShowManuallBudgetCosts = lIn;
            lLayoutChanged = true;
            Load(null, true);
         }
      }

      public virtual void ShowOptionCosts(bool lIn)
      {
         if (lIn != lShowOptionCosts)
         {
            lShowOptionCosts = lIn;
            lLayoutChanged = true;
            Load(null, true);
         }
      }

      public virtual void ShowOwnerCosts(bool lIn)
      {
         if (lIn != lShowOwnerCosts)
         {
            lShowOwnerCosts = lIn;
            lLayoutChanged = true;
            Load(null, true);
         }
      }

   }
