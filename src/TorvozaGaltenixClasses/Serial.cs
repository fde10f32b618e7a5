/*
 * Keeps a counter that starts at the first constructor argument, or at 0 when no argument is
 * given, and that moves up by one on each read of NextVal.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Torvoza.Galtenix.Library;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using System.ServiceModel;
using System.Security;
using XSharp.RDD;

namespace Torvoza.Galtenix.Classes
{
	public class Serial
	{
		#region Private Data
		protected uint nCurrentVal;
		#endregion

		#region Properties

		public virtual uint CurrVal
		{
			get
			{
				return (nCurrentVal);
			}
		}

		public virtual uint NextVal
		{
			get
			{
				// Reading NextVal changes state because it adds one before returning. A counter
				// started at 5 gives 6 and then 7, while CurrVal reads the value without advancing
				// it.
				nCurrentVal = nCurrentVal + 1;
				return (nCurrentVal);
			}
		}
		#endregion
		public Serial(params __Usual[] args)
		{
			__Usual nStartVal;
			nStartVal = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
			Default(ref nStartVal, 0);
			nCurrentVal = (uint)nStartVal;
		}
	}
}
