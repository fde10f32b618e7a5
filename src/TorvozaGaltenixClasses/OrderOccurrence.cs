/*
 * Represents one order_occurrence row that places an offered article in a room within an order,
 * and writes changes back. The constructor takes the room ID from the container and, when a query
 * row is given, the agreement and order IDs from it. Setting RoomId marks the object changed only
 * when the value differs. Save then deletes the row when IsDeleted is set, updates it when
 * changed, or otherwise does nothing.
 */
using Domain;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class OrderOccurrence : PurchaseOccurrence
	{
		protected int nAgreementId, nOrderId;
		protected int nOfferedAricleID;
		protected int nQuantityInAgreement;
		protected int nQuantityInConsignation;
		protected int nRoomId;

		#region public accessor methods
		public virtual OfferedArticle OfferedArticle
		{
			get
			{
				return (OfferedArticle)oItem;
			}
		}

		public virtual int QuantityInAgreement
		{
			get
			{
				return nQuantityInAgreement;
			}
			set
			{
				nQuantityInAgreement = value;
			}
		}

		public virtual int QuantityInConsignation
		{
			get
			{
				return nQuantityInConsignation;
			}
			set
			{
				nQuantityInConsignation = value;
			}
		}

		public virtual int RoomId
		{
			set
			{
				int _nRoomId = value;
				// Assigning the same room leaves lHasChanged untouched, so Save skips the update.
				if (nRoomId != _nRoomId) { lHasChanged = true; nRoomId = _nRoomId; }
			}
		}
		#endregion

		public OrderOccurrence(__Usual oItem, __Usual oOccursIn, __Usual oProject, __Usual oQuery, EquipmentListType oListType) : base((DBItem)oItem, (DBItem)oOccursIn, (Project)oProject, (SQLQuery)oQuery, oListType)
		{
			nRoomId = (int)IVarGet(oOccursIn,"ID");

			if (!Empty(oQuery))
			{
				SQLQuery Q = (SQLQuery)oQuery;
				nAgreementId = (int)Q.FieldGetByName("agreement_id");
				nOrderId = (int)Q.FieldGetByName("order_id");
			}
		}

		public override bool Save()
		{
			SQLQuery Q;

			if (IsDeleted)
			{
				Q = new SQLQuery("DELETE FROM order_occurrence WHERE occurrence_id=? ",
								 new __Array(new dynamic[] { nID }));
			}
			else if (lHasChanged)
			{
				// The second array has one flag per parameter and is true only for owner.
				Q = new SQLQuery("UPDATE order_occurrence SET room_id=?, quantity=?, owner=? WHERE occurrence_id=?",
								 new __Array(new dynamic[] { nRoomId, nQuantity, cOwner, nID }), new __Array(new dynamic[] { false, false, true, false }));

				// The flag is cleared only after a successful update, so a failed update is
				// retried by the next Save.
				if (Q.Success)
				{
					lHasChanged = false;
				}
			}
			else
			{
				// Having nothing to write counts as success.
				return true;
			}

			bool rValue = Q.Success;
			Q.Close();

			return rValue;
		}

		public override bool Load(SQLQuery oQuery)
		{

			return false;
		}
	}
}
