/*
 * Supplies the state that the article attribute build relies on: lookup lists for budget groups
 * and tender groups, each loaded from the database on first read and kept in a field, the
 * FilterPurchaseData flag that chooses the purchase join, and the fixed prefixes "a" and "article"
 * for columns, search and export. A lookup list is queried again on the next read whenever its
 * cached array is still empty.
 */
namespace Torvoza.Galtenix.Classes
{
    using XSharp;
    using XSharp.RT;
    

    /// <summary>
    /// The ArticleAttributeBuilder class.
    /// </summary>
    public partial class ArticleAttributeBuilder : AttributeBuilder
	{
        /// <summary>
        /// Filled by BudgetGroups. Each element is a two-item array {"no - name", no}.
        /// </summary>
        private XSharp.__Array aBudgetGroups;


        private XSharp.__Array aTenderGroups;


        /// <summary>
        /// Read by _BuildAttribs to choose between the per-article and per-offered-article purchase
        /// joins.
        /// </summary>
        private bool lFilterPurchaseData;


        public ArticleAttributeBuilder(Project oProject) : base(oProject)
        {
        }

    
        #region Properties

        public virtual XSharp.__Array BudgetGroups
		{
			get
			{
				#pragma warning disable 219
				SQLQuery oQuery;
				#pragma warning restore 219
                // Empty is true for an unset or zero-length array, so a failed query or one with
                // no rows leads to a new query on the next read.
                if (Functions.Empty(this.aBudgetGroups))
                {
                    oQuery = new SQLQuery("SELECT * FROM budget_group ORDER BY no", new XSharp.__Array(new XSharp.__Usual[0]), false);
                    this.aBudgetGroups = new XSharp.__Array(new XSharp.__Usual[0]);
                    if (oQuery.Success)
                    {
                        while (!oQuery.EOF)
                        {
                            // For example, a row with no "12" and name "Walls" becomes {"12 -
                            // Walls", "12"}. The first item is the displayed text and the second
                            // is the stored value.
                            Functions.AAdd(this.aBudgetGroups, new XSharp.__Array(new XSharp.__Usual[] { Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no")) + " - " + Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("name")), Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no")) }));
                            oQuery.Skip(1);
                        }
                    }
                    
                    oQuery.Close();
                
                }
                
                return this.aBudgetGroups;
			
			}
		}

        public virtual XSharp.__Array TenderGroups
		{
			get
			{
				#pragma warning disable 219
				SQLQuery oQuery;
				#pragma warning restore 219
                if (Functions.Empty(this.aTenderGroups))
                {
                    // Only structure rows of type T or S are listed. Each becomes {tendergroup
                    // number, level_id}, with both items converted to strings.
                    oQuery = new SQLQuery("SELECT level_id, tendergroup_no(level_id) as no FROM article_tender_structure WHERE type='T' OR type='S'", new XSharp.__Array(new XSharp.__Usual[0]), false);
                    this.aTenderGroups = new XSharp.__Array(new XSharp.__Usual[0]);
                    if (oQuery.Success)
                    {
                        while (!oQuery.EOF)
                        {
                            Functions.AAdd(this.aTenderGroups, new XSharp.__Array(new XSharp.__Usual[] { Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("no")), Library_XSharp.Functions.FromDBToString(oQuery.FieldGetByName("level_id")) }));
                            oQuery.Skip(1);
                        }
                    }
                    
                    oQuery.Close();
                
                }
                
                return this.aTenderGroups;
			
			}
		}

		public virtual bool FilterPurchaseData
		{
			get
			{
				return this.lFilterPurchaseData;
			}
			set
			{
            this.lFilterPurchaseData = value;
			}
		}

		override internal string ColumnPrefix
		{
			get
			{
				return "a";
			}
		}

		override internal string ExportPrefix
		{
			get
			{
				return "article";
			}
		}

		override internal string SearchPrefix
		{
			get
			{
				return "a";
			}
		}

		#endregion
    
	}
}
