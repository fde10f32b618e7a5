/*
 * Groups per-room purchase occurrences under one accumulated tender occurrence and moves the
 * selected ones to a tender. Rooms are appended with AddRoomOccurrence, and Include on the parent
 * is pushed down to the rooms already held. SaveForPurchase then sends one batched query for the
 * included rooms of an included parent.
 */
namespace Torvoza.Galtenix.Classes
{
	public class TenderOccurrenceForPurchaseAccumulated : TenderOccurrenceAccumulated
	{
		/// <summary>The accumulated occurrence of an item (oItem) in a purchase item (oOccursIn), without room occurrences yet.</summary>
		public TenderOccurrenceForPurchaseAccumulated(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, oProject)
		{
			aRoomOccurrences = new XSharp.__Array();
		}

		protected XSharp.__Array aRoomOccurrences;

		protected bool lInclude;

		public virtual bool Include
		{
			get
			{
				return lInclude;
			}
			set
			{
				lInclude = value;
				uint i, size;
				for (size = XSharp.RT.Functions.ALen(aRoomOccurrences), i = 1; i <= size; i++)
				{
					// Include is set late-bound by name on each room already in the array,
					// overwriting the per-room choices; rooms added afterwards keep their own
					// value.
					XSharp.RT.Functions.IVarPut(XSharp.__Usual.ToObject(aRoomOccurrences[(int)i - 1]), "Include", (XSharp.__Usual)lInclude);
				}
			}
		}

		public virtual XSharp.__Array RoomOccurrences
		{
			get
			{
				// Returns the held array itself, so changes made by callers affect what
				// SaveForPurchase iterates.
				return aRoomOccurrences;
			}
		}

		public virtual void AddRoomOccurrence(TenderOccurrenceForPurchase oTAR)
		{
			// No duplicate check is made, so a room added twice gives two move_to_tender calls if
			// it is included.
			XSharp.RT.Functions.AAdd(aRoomOccurrences, new XSharp.__Usual(oTAR));
		}

		public virtual bool SaveForPurchase(params XSharp.__Usual[] args)
		{
			string chQuery = "";
			XSharp.__Array chParams = new XSharp.__Array(new XSharp.__Usual[0]);
			XSharp.__Array chNulls = new XSharp.__Array(new XSharp.__Usual[0]);

			// An excluded parent saves nothing and reports success, whatever its rooms' Include
			// values are.
			if (!lInclude)
			{
				return true;
			}

			uint i, size;
			TenderOccurrenceForPurchase oTAR;

			for (size = XSharp.RT.Functions.ALen(aRoomOccurrences), i = 1; i <= size; i++)
			{
				oTAR = (TenderOccurrenceForPurchase)XSharp.__Usual.ToObject(aRoomOccurrences[(int)i - 1]);

				if (oTAR.Include)
				{
					// One statement is added per included room, with seven parameters and seven
					// matching null flags, of which only the seventh, for Owner, is true. For
					// example, two included rooms out of three give two statements, 14 parameters
					// and 14 flags.
					chQuery += "SELECT move_to_tender(?,?,?,?,?,?,?);";
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)((PurchaseOccurrence)oTAR).QuantityId);
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)oTAR.OccursIn.ID);
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)Item.ID);
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)oTAR.Quantity);
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)oTAR.QuantityOption);
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)OccursIn.ID);
					XSharp.RT.Functions.AAdd(chParams, (XSharp.__Usual)oTAR.Owner);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)false);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)false);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)false);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)false);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)false);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)false);
					XSharp.RT.Functions.AAdd(chNulls, (XSharp.__Usual)true);
				}
			}
			// With no included rooms, no query is sent and the result is true.
			if (XSharp.RT.Functions.ALen(chParams) > 0)
			{
				SQLQuery oQuery = new SQLQuery(chQuery, chParams, (XSharp.__Usual)chNulls);
				if (!oQuery.Success)
				{
					oQuery.Close();
					return false;
				}

				oQuery.Close();
			}
			return true;
		}
	}
}
