/*
 * Pins the executer to one given connection instead of a factory. It can also map a
 * SqlQueryErrorHandling value to a handler that either shows the error in the UI or throws.
 */
using Frontend.Infrastructure.Data;
using Frontend.WPF.Services;
using Infrastructure.Data;

namespace Desktop.Common.Connection.Infrastructure
{
	public class SqlExecuterWithConnection : SqlConnectionExecuter
	{
		/// <summary>
		/// The lambda returns the same connection each time, so every command through this executer
		/// uses that connection's lock.
		/// </summary>
		public SqlExecuterWithConnection(ISqlConnection connection, ISqlQueryErrorHandler errorHandler) : base(() => connection, errorHandler)
		{
		}

		public SqlExecuterWithConnection(ISqlConnection connection, SqlQueryErrorHandling errorHandling, IErrorDialogService errorDialogService)
			: base(() => connection, SqlErrorHandlingToHandler(errorHandling, errorDialogService))
		{
		}

		private static ISqlQueryErrorHandler SqlErrorHandlingToHandler(SqlQueryErrorHandling sqlQueryErrorHandling, IErrorDialogService errorDialogService)
		{
			// Only UI shows the error in the UI; every other value uses the throwing
			// handler.
			if (sqlQueryErrorHandling == SqlQueryErrorHandling.UI)
			{
				return new UISqlQueryErrorHandler(errorDialogService);
			}
			return new ThrowingSqlQueryErrorHandler(errorDialogService);
		}
	}
}
