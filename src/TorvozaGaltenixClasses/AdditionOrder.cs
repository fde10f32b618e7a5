namespace Torvoza.Galtenix.Classes
{
	using System.Linq;
	using XSharp;
	using XSharp.RT;
	using Torvoza.Galtenix.Classes;
	using Languages;
	using Torvoza.Galtenix.Library;
	using static Library_XSharp.Functions;
	using static XSharp.RT.Functions;

	public partial class AdditionOrder : Order
	{
		/// <summary>An addition order of an agreement; id 0 makes a new one.</summary>
		public AdditionOrder(XSharp.__Usual nId, XSharp.__Usual cNo, XSharp.__Usual cName, XSharp.__Usual nAgreementId, XSharp.__Usual nTenderId, XSharp.__Usual oProject)
			: base(nId, cNo, cName, nAgreementId, nTenderId, oProject)
		{
			cOccurrenceRelation = "addition_order_occurrence";
		}

		
		/// <summary>
		/// @see Library::Order::GetConsignationOccurrences
		/// </summary>
		public override __Array ConsignationOccurrences
		{ 
			get
			{
				__Array aOccurrences = new __Array();
				SQLQuery oQuery = null;
				ConsignationManager oCM = (ConsignationManager) oProject.ConsignationManager;
				oQuery = new SQLQuery(oCM.AdditionOrderAccumulatedQuery, new __Array(new __Usual[]{nID}));
				if (!oQuery.Success)
				{
					oQuery.Close();
					// A failed query gives null, not an empty array, so callers must check for
					// null.
					return null;
				}
				aOccurrences = oCM.BuildAccumulated(oQuery, this);
				oQuery.Close();
				return aOccurrences;
			}
		}
		
		/// <summary>
		/// Returns the ID as a string.
		/// Derived from LevelItem.
		/// </summary>
		public override string StrId
		{
			get
			{
				return "ADDITIONORDER"+AsString(nID);
			}
		}
		
		/// <summary>
		/// The index of the image used for tree representation.
		/// Derived from LevelItem.
		/// </summary>
		/// <returns>An int value.</returns>
		public override int TreeImageIndex
		{
			get
			{
				return 8;
			}
		}
		
		/// <summary>
		/// Returns a description text.
		/// Derived from LevelItem.
		/// </summary>
		public override string TypeText
		{
			get
			{
				return Language.GetLang("LANG_ADDTION_ORDER");
			}
		}
		
		/// <summary>
		/// @see Library::Order::GetValue
		/// </summary>
		public override __Float Value
		{
			get 
			{
				__Float nValue = 0;
				// Value is the sum of base-currency price times addition order quantity; for
				// example 2 articles at 50 plus 3 at 10 give 130. Without a result the value stays
				// 0.
				SQLQuery oQuery = new SQLQuery("select sum(value_to_base_currency(oa.price, oa.currency)*po.addition_order_quantity) "+
				"FROM purchase_occurrence('order',?,?) po JOIN offered_article oa USING (offered_article_id)",
				new __Array(new __Usual[]{nID, oProject.Number}), false);
				
				if (oQuery.Success)
				{
					nValue = FromDBToFloat(oQuery.FieldGet(1));
				}
				oQuery.Close();
				return nValue;
			}
		}
		
		/// Derived from Library::Order
		public override bool Save()
		{
			if (lNew)
			{
				// new order
				if (base.Save())
				{
					SQLQuery oQuery = new SQLQuery("INSERT INTO tender_addition_order (order_id, agreement_id, tender_id) "+
						"VALUES (?,?,?)", new __Array(new __Usual[]{nID, nParentID, nTenderID}));
					if (!oQuery.Success)
					{
						// The base row was written but the link row failed, so the order is kept
						// marked new and the next Save starts over with base.Save().
						lNew = true;
						oQuery.Close();
						return false;
					}
					oQuery.Close();
					return true;
				}
				else
				{
					return false;
				}
			}
			// For an existing order, nothing is written unless it is deleted or changed.
			return  !lDeleted && !lHasChanged || base.Save();
		}
		
	}
}
