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
				bool _lInclude = value;
				lInclude = _lInclude;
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
				int _nQuantityOption = value;
				nQuantityOption = _nQuantityOption;
			}
		}
		#endregion
	}
}
