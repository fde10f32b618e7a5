using System.Collections.Generic;
using XSharp;
using XSharp.Core;
using Library_XSharp;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimplePurchase : LogRecordManagerSimpleLogs
	{
		protected string cFlagPlacement;

		/// <summary>
		/// Gives null when no flag placement is set; otherwise it gives the tender flags for that
		/// placement.
		/// </summary>
		public override __Array DynFlagsForLog
		{
			get
			{
				if (XSharp.RT.Functions.Empty(cFlagPlacement))
					return null;
				return Library_XSharp.Functions.ToVoArray((System.Collections.IEnumerable)oProject.TenderWindowCache.GetFlagsWithPlacement(cFlagPlacement));
			}
		}

	}
}
