/*
 * Holds lifetime cost records and groups them by year. A LifetimeCost reads its type, price and
 * year from a query row and tracks price edits. Its Save writes the price back with an UPDATE
 * keyed by its id, type and year. A LifetimeCostYear is filled through AddCost, keeps a running
 * total of the prices, and lets callers read or change one cost by its type. Its Save saves each
 * held cost in turn.
 */
using System;

using XSharp;
using VO;

using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using Torvoza.Galtenix.Library;

#pragma warning disable 0108
#pragma warning disable 1591

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Base-Class for lifetime-costs
	/// </summary>
	public class LifetimeCost : DBRecord
	{
		protected string cType;
		protected int nYear;
		protected __Float nPrice;

		public virtual __Float Price
		{
			get
			{
				return nPrice;
			}
			set
			{
				// Assigning the same price leaves lHasChanged untouched, so Save skips the
				// database write.
				if (value != nPrice)
				{
					lHasChanged = true;
					nPrice = value;
				}
			}
		}

		public virtual string Type
		{
			get
			{
				return cType;
			}
		}

		public override bool Load(SQLQuery oQuery)
		{
			// Surrounding spaces are trimmed from the type, and lookups by type compare it
			// exactly.
			this.cType = AllTrim((string)oQuery.FieldGetByName("type"));
			this.nPrice = Library_XSharp.Functions.FromDBToFloat(oQuery.FieldGetByName("price"));
			this.nYear = Library_XSharp.Functions.FromDBToInt(oQuery.FieldGetByName("year"));

			return true;
		}

		/// <exclude />
		public LifetimeCost(int nId, Project oProject) : base(nId, oProject)
		{
			// Keeps Type non-null when no row has been loaded.
			cType = cType == null ? "" : cType;
		}

		/// <exclude />
		public override bool Save()
		{
			SQLQuery oQuery;
			if (lHasChanged)
			{
				// Parameters bind in order: the price, then the id as offered_article_id, the type
				// and the year as the row key.
				oQuery = new SQLQuery("UPDATE article_lifetime_cost SET price=? WHERE offered_article_id=? AND type=? AND year=?", new __Array(new __Usual[] { nPrice, nID, cType, nYear }), false);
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

	public class LifetimeCostYear : DBRecord
	{
		public virtual __Array Costs
		{
			get { return aCosts; }
		}

		public virtual __Array CostTypes
		{
			get { return aCostTypes; }
		}

		public virtual __Float SumCost
		{
			get { return nSumPrice; }
		}

		public virtual int Year
		{
			// The year is stored as this record's id.
			get { return nID; }
		}

		protected __Array aCosts = new __Array(new __Usual[0]);
		protected __Array aCostTypes = new __Array(new __Usual[0]);
		protected __Float nSumPrice = 0.0;

		public virtual void AddCost(LifetimeCost oCost)
		{
			// The running total starts at zero, and SetCostForType later adjusts it by the price
			// difference.
			nSumPrice = nSumPrice + oCost.Price;

			AAdd(aCostTypes, oCost.Type);
			AAdd(aCosts, new __Usual(oCost));
			return;
		}

		public LifetimeCostYear(int nId, Project oProject) : base(nId, oProject)
		{
			return;
		}

		public override bool Load(SQLQuery oQuery)
		{
			// Returns false without reading the query, because costs come in through AddCost.
			return false;
		}

		public virtual __Float GetCostForType(string cType)
		{
			uint c;
			uint i;

			c = ALen(this.aCosts);
			// The loop index is 1-based and the array access subtracts one; the first cost whose
			// type matches wins.
			for (i = 1; i <= c; i++)
			{
				LifetimeCost o;
				o = (LifetimeCost)__Usual.ToObject(aCosts[(int)i - 1]);
				if (o.Type == cType)
				{
					return o.Price;
				}
			}

			// With no match, an error box is shown and 0 is returned.
			new ErrorBox(__Usual._NIL, "LifetimeCostYear:GetCostForType() unable to get price for type: " + cType).Show();

			return 0.0;
		}

		public override bool Save()
		{
			uint c;
			uint i;
			bool lResult = true;

			c = ALen(this.aCosts);
			for (i = 1; i <= c; i++)
			{
				LifetimeCost o;
				o = (LifetimeCost)__Usual.ToObject(aCosts[(int)i - 1]);
				// A failed update of any cost makes this method return false; the other costs are still saved.
				if (!o.Save())
				{
					lResult = false;
				}
			}
			return lResult;
		}

		public virtual void SetCostForType(string cType, __Float nVal)
		{
			uint c, i;
			c = ALen(this.aCosts);
			for (i = 1; i <= c; i++)
			{
				LifetimeCost o;

				o = (LifetimeCost)__Usual.ToObject(aCosts[(int)i - 1]);
				if (o.Type == cType)
				{
					// Adjusts the total by the difference before overwriting the price. For
					// example, a total of 300 with an old price of 100 and a new price of 150
					// becomes 350.
					nSumPrice = nSumPrice + (nVal - o.Price);
					o.Price = nVal;
					return;
				}
			}

			new ErrorBox(__Usual._NIL, "LifetimeCostYear:SetCostForType() unable to set price for type: " + cType).Show();

			return;
		}
	}
}
