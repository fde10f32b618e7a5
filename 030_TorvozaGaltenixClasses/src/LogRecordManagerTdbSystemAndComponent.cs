using XSharp;
using Domain.DynGui;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// Takes its flag layout from the project's window cache.
	/// </summary>
	public class LogRecordManagerTdbSystemAndComponent:LogRecordManagerMultipleLogs
	{
		public override WindowCache WindowCache
		{
			get
			{
				return this.oProject.MidafenWindowCache;
			}
		}
	}
}
