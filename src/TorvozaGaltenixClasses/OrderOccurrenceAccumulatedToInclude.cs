/*
 * Groups the room-level occurrences that an order can take over from its agreement, and copies the
 * chosen ones into order_occurrence. Callers fill it with AddOccurrence, and the Include setter
 * passes the choice on to the children. Save builds one batch of INSERT ... SELECT statements, one
 * for each included child.
 */
using System;
using Domain;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	public class OrderOccurrenceAccumulatedToInclude : OrderOccurrenceAccumulated
	{
		/// <summary>The accumulated occurrence of an item (oItem) in a purchase item (oOccursIn).</summary>
		public OrderOccurrenceAccumulatedToInclude(DBItem oItem, DBItem oOccursIn, Project oProject) : base(oItem, oOccursIn, oProject)
		{
			aOccurrences = new __Array();
			lInclude = true;
		}

		protected __Array aOccurrences;
		protected bool lInclude;
		protected int nQuantityOption;

		public virtual bool Include
		{
			get
			{
				return lInclude;
			}
			set
			{
				bool _lInclude = value;
				lInclude = _lInclude;

				// Clearing Include clears it on every child. Setting it re-includes only children
				// with no quantity option and a non-zero quantity, so a child with QuantityOption
				// 2 keeps its own value.
				for (uint j = ALen(aOccurrences), i = 1; i <= j; i++)
				{
					OrderOccurrenceToInclude o = (OrderOccurrenceToInclude)aOccurrences[(int)i - 1];

					if (!_lInclude || (o.QuantityOption<=0 && o.Quantity!=0))
					{
						o.Include = _lInclude;
					}
				}
			}
		}

		public override __Array Occurrences
		{
			get
			{
				return aOccurrences;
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

		public virtual void AddOccurrence(OrderOccurrenceToInclude o)
		{
			AAdd(aOccurrences, o);
		}

		public override bool Save()
		{
			uint i, j;
			OrderOccurrenceToInclude oo;
			String cSQL = "";
			__Array aParams = new __Array();
			SQLQuery Q;

			if (!lInclude)
			{
				return true;
			}

			for (j=ALen(aOccurrences), i = 1; i <= j; i++)
			{
				oo = (OrderOccurrenceToInclude)aOccurrences[(int)i - 1];

				if (oo.Include)
				{
					// Each copied row takes quantity plus quantity_option from the agreement
					// occurrence and stores it under this order's ID.
					cSQL += "INSERT INTO order_occurrence (occurrence_id, order_id, agreement_id, tender_id, quantity, room_id, owner) SELECT occurrence_id,?,agreement_id, tender_id, quantity+quantity_option, room_id, owner FROM agreement_occurrence WHERE occurrence_id=?; ";

					AAdd(aParams, oOccursIn.ID);
					AAdd(aParams, oo.ID);
				}
			}

			// When no child is included there is no statement to run, and that counts as success.
			if (Empty(cSQL))
			{
				return true;
			}

			Q = new SQLQuery(cSQL, aParams, false);

			if (!Q.Success)
			{
				Q.Close();
				return false;
			}
			else
			{
				Q.Close();
				return true;
			}
		}
	}
}
