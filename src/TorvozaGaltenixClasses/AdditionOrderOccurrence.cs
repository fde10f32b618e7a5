namespace Torvoza.Galtenix.Classes
{
	using XSharp;
	using XSharp.RT;
	using Languages;
	using Torvoza.Galtenix.Library;
	using Domain;

	public partial class AdditionOrderOccurrence : OrderOccurrence
	{
		/// <summary>
		/// The occurrence of an accumulated occurrence (oItem) in a room (oOccursIn), from a query row or
		/// new (no query); it has the accumulated occurrence's equipment list type.
		/// </summary>
		public AdditionOrderOccurrence(__Usual oItem, __Usual oOccursIn, __Usual oProject, __Usual oQuery)
			: base(oItem, oOccursIn, oProject, oQuery, (__Usual.ToObject(oItem) as Occurrence)?.ListType)
		{
		}

		public virtual int AgreementId
		{ 
			set
			{
				nAgreementId = value;
			}
		}
		
		public virtual int OrderId
		{ 
			set
			{
				nOrderId = value;
			}
		}


		/// @see Library::OrderOccurrence::Save
		public override bool Save()
		{
			SQLQuery oQuery = null;

			if (lNew)
			{
				// insert new ordoccur
				oQuery = new SQLQuery("SELECT nextval(?)", new __Array(new __Usual[]{"purchase_occurrence_occurrence_id_seq"}));
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}
				// The ID is taken from the sequence first so the insert can write it explicitly.
				nID = (int) (oQuery.FieldGet(1));
				oQuery.Close();
				// The offered article must be saved before the insert so its ID exists for the
				// offered_article_id column.
				OfferedArticle oOA = (OfferedArticle) oItem;
				if (oOA.IsNew)
				{
					oOA.Save();
				}
				oQuery = new SQLQuery("INSERT INTO addition_order_occurrence("+
					"occurrence_id, order_id, agreement_id, tender_id, "+
					"quantity, room_id, offered_article_id, owner) "+
					"VALUES (?,?,?,?,?,?,?,?)", new __Array(new __Usual[]{nID, nOrderId, nAgreementId, oOA.TenderId, nQuantity, nRoomId, oOA.ID, cOwner}), new __Array(new __Usual[]{false, false, false, false, false, false, false, true}));
				// The flags are cleared only after a successful insert, so a failed insert is
				// retried as new.
				if (oQuery.Success)
				{
					lNew = false;
					lHasChanged = false;
				}
			}
			else if (lDeleted)
			{
				// delete ordoccur
				oQuery = new SQLQuery("DELETE FROM addition_order_occurrence WHERE occurrence_id=? ", new __Array(new __Usual[]{nID}));

			}
			else if (lHasChanged)
			{
				// update ordoccur
				oQuery = new SQLQuery("UPDATE addition_order_occurrence SET "+
				"room_id=?, quantity=?, owner=? "+
				"WHERE occurrence_id=?", new __Array(new __Usual[]{nRoomId, nQuantity, cOwner, nID}), new __Array(new __Usual[]{false, false, true, false}));

				// Cleared only after a successful update; a failed update is repeated on the next
				// Save.
				if (oQuery.Success)
				{
					lHasChanged = false;
				}
			}
			else
			{
				// ignore ordoccur
				return true;
			}

			bool lSuccess = oQuery.Success;
			oQuery.Close();
			return lSuccess;
		}
		
	}
}
