/*
 * Base classes for occurrences of items in a purchase: PurchaseOccurrence adds owner, quantity and
 * status, and the accumulated variant adds only quantity. The Owner and Quantity setters set
 * lHasChanged only when the value differs, which ArticleIndividual.Save checks before writing.
 */
#pragma warning disable 1591

using System;
using XSharp;

namespace Torvoza.Galtenix.Classes 
{
	public abstract class PurchaseOccurrence : Occurrence
	{

		protected Int32 nQuantityId;
		protected Int32 nQuantity;
		protected string cOwner;
		protected string cStatus;

		public virtual Int32 OccurrenceId 
		{ 
			get 
			{ 
				return nID;
			}
		}
		public virtual string Owner 
		{ 
			get 
			{ 
				return cOwner;
			}
			set 
			{ 
				string a;
				a = value;
				if (!Library_XSharp.Functions.StrEquals(a, cOwner))
				{
					cOwner = a;
					lHasChanged = true;
				}
			}
		}
		public virtual Int32 Quantity 
		{ 
			get 
			{ 
				return nQuantity;
			}
			set 
			{ 
				int a;
				a = value;
				if (a != nQuantity)
				{
					lHasChanged = true;
					nQuantity = a;
				} 
			}
		}
		public virtual Int32 QuantityId 
		{ 
			get 
			{ 
				return nQuantityId;
			}
		}
		public virtual Room Room 
		{ 
			get 
			{ 
				// Treats the containing item as a Room; the cast throws for any other non-null
				// type.
				return (Room)(object)oOccursIn;
			}
		}
		public override string Status 
		{ 
			get 
			{ 
				return cStatus;
			}
			set 
			{ 
				string a;
				a = value;
				// Unlike Owner and Quantity, setting Status does not mark the occurrence as
				// changed.
				cStatus = a; 
			}
		}

		public PurchaseOccurrence(DBItem oItem, DBItem oOccursIn, Project oProject, SQLQuery oQuery, Domain.EquipmentListType listType)
			: base( oItem, oOccursIn, listType, oProject )
		{
				// Owner and status start as empty strings unless the base constructor already set
				// them.
				this.cOwner = this.cOwner ?? "";
				this.cStatus = this.cStatus ?? "";
				// With a query, the IDs come from the current row and the object counts as
				// existing; without one, it is flagged as new.
				if (oQuery != null)
				{
					SQLQuery oQ = oQuery;
					nID = Library_XSharp.Functions.FromDBToInt(oQ.FieldGetByName("occurrence_id"));
					nQuantityId = Library_XSharp.Functions.FromDBToInt(oQ.FieldGetByName("quantity_id"));
				}
				else
				{
					lNew = true;
				}
		}
	}

	public abstract class PurchaseOccurrenceAccumulated : Occurrence
	{

		protected Int32 nQuantity;

		public virtual Int32 Quantity 
		{ 
			get 
			{ 
				return nQuantity;
			}
			set 
			{ 
				int a;
				a = value;
				if (a != nQuantity)
				{
					lHasChanged = true;
					nQuantity = a;
				} 
			}
		}

		public PurchaseOccurrenceAccumulated(DBItem oItem, DBItem oOccursIn, Domain.EquipmentListType listType, Project oProject)

			: base( oItem, oOccursIn, listType, oProject)
		{
		}


	}
}
