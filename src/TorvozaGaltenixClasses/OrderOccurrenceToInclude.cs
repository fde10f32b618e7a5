using Domain;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// One agreement room line that can be chosen for copying into an order.
	/// </summary>
	public class OrderOccurrenceToInclude : OrderOccurrence
	{
		/// <summary>
		/// The occurrence of an accumulated occurrence (oItem) in a room (oOccursIn), from a query row or
		/// new (no query); it has the accumulated occurrence's equipment list type.
		/// </summary>
		public OrderOccurrenceToInclude(__Usual oItem, __Usual oOccursIn, __Usual oProject, __Usual oQuery)
			: base(oItem, oOccursIn, oProject, oQuery, (__Usual.ToObject(oItem) as Occurrence)?.ListType)
		{
			lInclude = true;
		}

		protected bool lInclude;
		protected int nQuantityOption;

		#region public accessor methods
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
		#endregion
	}
}
