namespace Torvoza.Galtenix.Classes
{
	public class TenderOccurrenceForPurchase : TenderOccurrence
	{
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
				bool __PrineDexemp1 = value;
				lInclude = __PrineDexemp1;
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
