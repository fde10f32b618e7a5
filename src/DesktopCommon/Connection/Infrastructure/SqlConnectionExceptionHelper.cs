/*
 * Decides whether an exception means the database link was lost and, if so, rethrows it as
 * SqlDisconnectException. IsConnectionException walks the exception and its inner exceptions. It
 * matches a Postgres state code, a fixed set of exception types, or a fixed set of driver and OS
 * messages in several languages.
 */
using Frontend.Infrastructure;
using Infrastructure;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using Infrastructure.Extensions;
using IO = System.IO;
using Npgsql;

namespace Desktop.Common.Connection.Infrastructure
{
	public static class SqlConnectionExceptionHelper
	{
		/// <summary>
		/// The set compares case-insensitively, and LINQ Contains on it uses the set's own
		/// comparer.
		/// </summary>
		public static readonly IReadOnlyCollection<string> ConnectionExceptionMessages = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			// english exceptions
			"The Connection is broken",
			"The session is finished and it's no longer valid.",
			"The Connection is not open",
			"Connection is not open",
			"Error while reading from the socket",
			"No response from the backend",
			"IO exception during read",
			"I/O error occurred",
			"Data Exception",
			"Cannot access a closed Stream",
			"Could not receive data from server",
			"Could not send query to backend",
			"Unexpected protocol character from backend (send_query)",
			"Unable to write data to the transport connection",
			"Unable to read data from the transport connection",
			"Failed to establish a connection",
			"Cannot write to a BufferedStream",
			// danish exceptions
			"Kan ikke skrive til en BufferedStream", // Cannot write to a BufferedStream
			"Connection already open",               // Forbindelsen er allerede åben
			// norwegian exceptions
			"An existing connection was forcibly closed by the remote host",           // En eksisterende tilkobling ble tvangslukket av den eksterne verten
			"En eksisterende tilkobling ble tvangslukket av den eksterne verten",      // En eksisterende tilkobling ble tvangslukket av den eksterne verten
			"An established connection was aborted by the software in your host machine",
			// german exceptions
			"Eine vorhandene Verbindung wurde vom Remotehost geschlossen",             // Eine vorhandene Verbindung wurde vom Remotehost geschlossen
			"En etablert tilkobling ble avbrutt av programvaren på vertsmaskinen"    // En etablert tilkobling ble avbrutt av programvaren på vertsmaskinen

		};

		/// <summary>
		/// Types are matched by exact runtime type, so a subclass of IOException does not match.
		/// </summary>
		public static readonly IReadOnlyCollection<Type> ConnectionExceptionTypes = new HashSet<Type>
		{
			typeof(SocketException),
			typeof(IO.IOException),
			typeof(TimeoutException)
		};

		public static bool IsConnectionException(Exception exception)
		{
			// The first exception that satisfies any check decides; no match in the whole chain
			// returns false.
			foreach (var innerException in exception.GetAllExceptionsRecursive())
			{
				if (innerException is PostgresException pgException && pgException.SqlState == "57P01")
				{
					return true;
				}
				if (ConnectionExceptionTypes.Contains(innerException.GetType()))
				{
					return true;
				}
				if (ConnectionExceptionMessages.Contains(innerException.Message))
				{
					return true;
				}
				// Catches messages that embed a listed phrase. For example, "Failed to establish a
				// connection: timeout" matches through the substring "Failed to establish a
				// connection".
				if (ConnectionExceptionMessages.Any(message => innerException.Message.Contains(message, StringComparison.OrdinalIgnoreCase)))
				{
					return true;
				}
			}
			return false;
		}

		[DebuggerStepThrough]
		public static void ThrowIfConnectionException(Exception exception)
		{
			// Other exceptions return normally, leaving the caller to handle or rethrow them.
			if (!IsConnectionException(exception))
			{
				return;
			}
			ThrowConnectionException(exception);
		}

		[DebuggerStepThrough]
		public static void ThrowConnectionException(Exception innerException)
		{
			throw new SqlDisconnectException("The connection with the server was lost and unable to reconnect.", innerException);
		}
	}
}
