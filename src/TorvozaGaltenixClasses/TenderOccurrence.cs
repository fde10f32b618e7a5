/*
 * Occurrence of a tender article in a room, as built by TenderArticle.Occurrences from a
 * purchase_occurrence row. It adds a quantity option and an agreement text, and setting either one
 * does not mark the item changed. It reaches the tender id through the owning TenderArticle. Save
 * deletes the purchase_occurrence row when the item is deleted; otherwise it updates quantity,
 * option and owner when something changed.
 */
using XSharp;


namespace Torvoza.Galtenix.Classes
{
/// <summary>
/// /////////////////////////////////////////////////////////////////////////
/// CLASS TENDEROCCURRENCE.
/// DB-Artikel. Tabelle purchase_occurrence, type='tender'.
/// /////////////////////////////////////////////////////////////////////////
/// </summary>
	    public class TenderOccurrence : PurchaseOccurrence
	    {
	    	/// <summary>The occurrence of a tender article (oItem) in a room (oOccursIn), from a query row or new.</summary>
	    	public TenderOccurrence(DBItem oItem, DBItem oOccursIn, Project oProject, SQLQuery oQuery, Domain.EquipmentListType oListType)
	    		: base(oItem, oOccursIn, oProject, oQuery, oListType)
	    	{
	    	}

		   protected int nQuantityOption;
		   protected string cAgreementNo;
		   
		   
		   public virtual string AgreementNo
		   {
				get
				{
					return cAgreementNo;
				}
				set 
				{
					string value2 = value;
					cAgreementNo = value2;
				}
		   }
		   
		   public virtual int QuantityOption
		   {
				get
				{
					return nQuantityOption;
				}
				set 
				{
					nQuantityOption = value;
				}
		   }
		   
		   public virtual TenderArticle TenderArticle
		   {
		       get
		       {
					// The cast assumes oItem is a TenderArticle; any other DBItem type throws
					// InvalidCastException.
					return (TenderArticle) oItem;
		       }
		   }
		   
		   public virtual int TenderId
		   {
				get
				{
					return TenderArticle.Tender.ID;
				}
		   }
		
		public override bool Load(SQLQuery oQuery)
		{
			return false;
		}
		
		public override bool Save()
		{
		SQLQuery oQuery;
		
			if (IsDeleted)
			{
				// Only the delete branch reports its query result as the return value.
				oQuery = new SQLQuery("DELETE FROM purchase_occurrence WHERE occurrence_id=? ", new __Array(new __Usual[]{  nID } ) );
				bool RetVal = oQuery.Success;
				oQuery.Close();
				return RetVal;
			}else if (lHasChanged)
			{
				
				// After the update, lHasChanged is cleared and Save returns true, the same as for
				// an unchanged item.
				oQuery = new SQLQuery("UPDATE tender_occurrence SET quantity=?, quantity_option=?, owner=? WHERE occurrence_id=?",new __Array(new __Usual[]{ nQuantity, nQuantityOption, cOwner, nID}), new __Array(new __Usual[]{false, false, true, false}) );
				oQuery.Close();
				
				lHasChanged = false;
			}
				
		    return true;
		}
		
		
	}
}
