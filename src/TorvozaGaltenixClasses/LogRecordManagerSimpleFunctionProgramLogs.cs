/*
 * Groups function-program log managers and uses the project's function-program window cache.
 */
using XSharp.Core;
using Library_XSharp;
using System.Windows;
using Domain.DynGui;
using Languages;

namespace Torvoza.Galtenix.Classes
{
	public class LogRecordManagerSimpleFunctionProgramLogs : LogRecordManagerMultipleLogs
	{
		public override WindowCache WindowCache
		{
			get
			{
				return oProject.FunctionProgramWindowCache;
			}
		}

	}
}
