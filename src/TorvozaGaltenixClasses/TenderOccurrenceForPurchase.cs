namespace Torvoza.Galtenix.Classes
{
	public class TenderOccurrenceForPurchase : TenderOccurrence
	{
		/// <summary>
		/// The occurrence of an accumulated occurrence (oItem) in a room (oOccursIn), from a query row or
		/// new (no query); it has the accumulated occurrence's equipment list type.
		/// </summary>
		public TenderOccurrenceForPurchase(XSharp.__Usual oItem, XSharp.__Usual oOccursIn, XSharp.__Usual oProject, XSharp.__Usual oQuery)
			: base((DBItem)XSharp.__Usual.ToObject(oItem), (DBItem)XSharp.__Usual.ToObject(oOccursIn), (Project)XSharp.__Usual.ToObject(oProject), (SQLQuery)XSharp.__Usual.ToObject(oQuery), (XSharp.__Usual.ToObject(oItem) as Occurrence)?.ListType)
		{
		}

		protected bool lInclude;

		/// <summary>
		/// Marks this room quantity to be moved by the accumulated object's SaveForPurchase.
		/// </summary>
		public virtual bool Include
		{
			get
			{
				return lInclude;
			}
			set
			{
				lInclude = value;
			}
		}

		public virtual int QuantityId
		{
			set
			{
				nQuantityId = nID;
			}
		}
	}
}
