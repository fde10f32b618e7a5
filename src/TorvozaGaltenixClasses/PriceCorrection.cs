/*
 * A price correction row belonging to one offered article, tracked with new, deleted and changed
 * flags. The setters mark lHasChanged only when a value really differs. Save picks an insert, a
 * delete or an update from the flags, and takes a fresh id from price_correction_id_seq for each
 * insert.
 */
namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Torvoza.Galtenix.Library;
	using static Library_XSharp.Functions;
	using static XSharp.RT.Functions;
	
	public class PriceCorrection : DBRecord
	{
		public PriceCorrection(OfferedArticle oOfferedArticle, int nId, Project oProject) : 
				base(nId,  oProject)
		{
			// Keeps any text already set and turns null into an empty string.
			cComment			= cComment ?? "";	
			cCurrency			= cCurrency ?? "";	
			this.oOfferedArticle	= oOfferedArticle;	
		}
		
		public override bool Load(SQLQuery oQuery)
		{
			if (Empty(oQuery))
			{
				return false;
			}
			cComment	= FromDBToString(oQuery.FieldGetByName("comment"));	
			nValue		= FromDBToFloat(oQuery.FieldGetByName("value"));	
			cCurrency	= FromDBToString(oQuery.FieldGetByName("currency"));	
			// A freshly loaded record counts as unchanged, so a Save right after Load writes
			// nothing.
			lHasChanged	= false;	
			return true;
		}
		
		public override bool Save()
		{
			
			SQLQuery oQuery = null;
			// The flags are checked in this order, so a new record is inserted even if it is also
			// marked deleted.
			if (lNew)
			{
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[]{"price_correction_id_seq"}), false);
				if (!oQuery.Success)
				{
					oQuery.Close();	
					return false;
				}
				nID		= FromDBToInt(oQuery.FieldGet(1));	
				oQuery.Close();	
				oQuery	= new SQLQuery("INSERT INTO price_correction (id, offered_article_id, comment, value, currency) VALUES (?,?,?,?,?)", new __Array(new __Usual[]{nID, oOfferedArticle.ID, cComment, nValue, cCurrency}), new __Array(new __Usual[]{false,false,true,false,false}));
			}
			else
			if (lDeleted)
			{
				oQuery = new SQLQuery("DELETE FROM price_correction WHERE id = ?", new __Array(new __Usual[]{nID}), false);
			}
			else
			if (lHasChanged)
			{
				oQuery = new SQLQuery("UPDATE price_correction SET comment=?, value=?, currency=? WHERE id=?", new __Array(new __Usual[]{cComment, nValue, cCurrency, ID}), new __Array(new __Usual[]{true, false, false, false}));
				
			}
			else
			{
				return true;	
			}
			// On failure the flags stay set. A failed insert has already taken an id, and the next
			// try fetches a new one from the sequence.
			if (!oQuery.Success)
			{
				oQuery.Close();	
				return false;
			}
			// Cleared only after the query succeeded, so a failed insert is tried again.
			lNew	= false;	
			lHasChanged = false;
			oQuery.Close();	
			return true;
		}
		
		protected string cComment;
		
		protected string cCurrency;
		
		protected OfferedArticle oOfferedArticle;
		
		protected __Float nValue;
		
		public virtual string Comment
		{
			get
			{
				return cComment;
			}
			set
			{
				string cValue = value;
				// Assigning an equal string leaves lHasChanged untouched, so no update is sent.
				if (!StrEquals(cValue, cComment))
				{
					cComment = cValue;
					lHasChanged = true;
				}
			}
		}
		
		public virtual string Currency
		{
			get
			{
				return cCurrency;
			}
			set
			{
				string cValue = value;
				if (!StrEquals(cValue, cCurrency))
				{
					cCurrency = cValue;
					lHasChanged = true;
				}
			}
		}
		
		public virtual __Float Value
		{
			get
			{
				return nValue;
			}
			set
			{
				__Float nNewValue = value;
				// The same rule holds for the value: only a different number marks the record
				// changed.
				if (nNewValue != nValue)
				{
					nValue = nNewValue;
					lHasChanged = true;
				}
			}
		}
		
	}
}
