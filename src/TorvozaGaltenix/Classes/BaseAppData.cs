/*
 * Keeps the connection context (server, database, user) and a cache of the database preferences
 * table, and answers preference lookups by layering registry values over that cache. GetPreference
 * tries the per-project registry key, then the shared user key, then the cached database rows,
 * then the caller's default. The constructor fills the cache and subscribes to cache-clear
 * messages, so a Database or Project clear reloads it. Close releases the current SQL connection,
 * unsubscribes and deletes the temp directory. Writes go to the registry for user and project
 * values, or to the preferences table, which is re-read first so the choice between UPDATE and
 * INSERT sees the current rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.Preferences;
using Microsoft.Win32;
using Torvoza.Galtenix.SQL;
using Desktop.Common.Connection.Infrastructure;
using Extensions = Frontend.Infrastructure.Preferences.UserPreferenceServiceExtensions;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// That class have all application data
	/// </summary>
	public class BaseAppData : IUserPreferenceService, IDbPreferenceService, IReportSettings
	{
		/// <summary>
		/// Preference name to value, where each value is the row's value or, when that is null, its
		/// default_value. ReadPreferences replaces the whole dictionary on every read.
		/// </summary>
		private Dictionary<string, string> dbPreferences;

		public BaseAppData(ISqlExecuter sqlExecuter, string serverName, string databaseName, User user)
		{
			SqlExecuter = sqlExecuter;
			ServerName = serverName;
			DatabaseName = databaseName;
			User = user;
			// Must run before any getter, since GetDatabasePreference reads dbPreferences
			// directly.
			ReadPreferences();

			Messenger.GlobalMessenger.SubscribeTo<CacheClearEvent>(ClearCache);
		}

		[Obsolete("This is for legacy support only. Use dependency injection to acquire this.")]
		public ISqlExecuter SqlExecuter
		{
			get;
		}

		public User User
		{
			get; set;
		}

		public string DatabaseName
		{
			get;
		}

		public string ServerName
		{
			get;
		}

		public string ReportServerName
		{
			get
			{
				const string defaultPort = "8180";

				string result = this.GetPreferenceValue("report-server", ServerName);
				result = result.ToLower().StartsWith("http://") ? result : "http://" + result;
				result = result + ":" + defaultPort + "/jrxml";
				string fullResult = this.GetPreferenceValue("report-server-full-servlet-path", result);

				return string.IsNullOrEmpty(fullResult) ? result : fullResult;
			}
		}

		public bool? SendReportByEmail => Extensions.GetPreferenceNullableBool(this, "SendReportByEmail");

		public string Language => (string)GetDatabasePreference("language", string.Empty);

		/// <summary>
		/// A missing key yields the double 0.0, and a present key yields the stored string;
		/// DBUtil.ToDecimal converts either.
		/// </summary>
		public decimal VatRate => DBUtil.ToDecimal(GetDatabasePreference("vat-rate", 0.0));

		/// <summary>
		/// this return the default currency
		/// </summary>
		[Obsolete("Used by Vulcan")]
		public string DefaultCurrency => GetDatabasePreference("default-currency", string.Empty).ToString();

		/// <summary>
		/// Read preference value
		/// </summary>
		/// <param name="key"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		[Obsolete("Used by Vulcan")]
		public object GetPreference(string key, int defaultValue) => GetPreference(key, (object)defaultValue);

		/// <summary>
		/// Read preference value
		/// </summary>
		/// <param name="key"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public object GetPreference(string key, object defaultValue)
		{
			// The project-scoped key comes first, so a project value shadows the user-wide value
			// of the same name, and both shadow the database.
			object result = Registry.GetValue(GetContextKey(), key, null);
			if (result != null)
				return result;
			result = Registry.GetValue(@"HKEY_CURRENT_USER\Software\galtenix", key, null);
			if (result != null)
				return result;
			return GetDatabasePreference(key, defaultValue);
		}

		public object GetUserPreference(string key, object defaultValue)
		{
			object result = Registry.GetValue(@"HKEY_CURRENT_USER\Software\galtenix", key, null);
			return result ?? GetDatabasePreference(key, defaultValue);
		}

		public object GetDatabasePreference(string key, object defaultValue)
		{
			// The lookup uses the dictionary's default ordinal, case-sensitive comparer. A key
			// that is present returns its stored string, whatever the type of defaultValue.
			return !dbPreferences.ContainsKey(key) ? defaultValue : dbPreferences[key];
		}

		public bool GetPreferenceValueAsLogic(string key) => DBUtil.ToBool(GetPreference(key, false));

		public void SetUserPreferenceValue(string key, object value) => SetUserPreferenceValue(string.Empty, key, value);

		/// <summary>
		/// With an empty subRegFolder, Path.Combine returns the base key unchanged, so the
		/// one-argument overload writes directly under it.
		/// </summary>
		public void SetUserPreferenceValue(string subRegFolder, string key, object value) => Registry.SetValue(Path.Combine(@"HKEY_CURRENT_USER\Software\galtenix", subRegFolder), key, value);

		public void SetUserProjectPreferenceValue(string key, object value) => Registry.SetValue(GetContextKey(), key, value);

		public void DeleteUserProjectPreference(string keyName)
		{
			// OpenSubKey takes a path relative to HKEY_CURRENT_USER, so the root prefix is cut
			// off. It returns null when the project key does not exist, and the ?. below then does
			// nothing.
			var regProjects = Registry.CurrentUser.OpenSubKey(GetContextKey().Substring(@"HKEY_CURRENT_USER\".Length), true);
			try
			{
				// The per-project context key, where SetUserProjectPreferenceValue writes. A missing
				// value throws ArgumentException, which is ignored.
				regProjects?.DeleteValue(keyName);
			}
			catch (ArgumentException)
			{
			}
		}

		public void SetDatabasePreferenceValue(string key, string value)
		{
			// Re-reading first lets ContainsKey see rows added since the last load. The cache
			// entry changes only when ExecuteNonQuery reports success.
			ReadPreferences();
			string query = dbPreferences.ContainsKey(key) ? "UPDATE preferences SET value=:val WHERE name=:name" : "INSERT INTO preferences (value, name) VALUES (:val,:name)";
			if (SqlExecuter.Query(query).Arg("val", value).Arg("name", key).ExecuteNonQuery())
				dbPreferences[key] = value;
		}

		public void Close()
		{
			if (SqlConnection.Current != null)
			{
				SqlConnection.Current.Dispose();
				SqlConnection.Current = null; ;
			}
			// A closed app data reads no preferences again on a later cache clear.
			Messenger.GlobalMessenger.UnsubscribeFrom<CacheClearEvent>(this);
			FileSystemHelper.ForceDeleteDirectory(FileSystemHelper.GetTempPath());
		}


		public void ReadPreferences()
		{
			var resutSet = SqlExecuter.ExecuteQuery("SELECT name, coalesce(value, default_value) as value FROM preferences");
			// The query runs before the old dictionary is replaced, so a failing query leaves the
			// previous cache in place. A duplicate name makes Add throw.
			dbPreferences = new Dictionary<string, string>();
			foreach (var dr in resutSet)
				dbPreferences.Add(DBUtil.FromDbString(dr["name"]), DBUtil.FromDbString(dr["value"]));
		}

		/// <summary>
		/// reload all system settings
		/// </summary>
		/// <returns></returns>
		public virtual bool Reload()
		{
			ReadPreferences();
			return true;
		}
		/// <summary>
		/// Open busy indicator
		/// </summary>
		protected virtual void BeginBusyIndicator()
		{
		}

		/// <summary>
		/// Close busy indicator
		/// </summary>
		protected virtual void EndBusyIndicator()
		{
		}

		/// <summary>
		/// This method return key that is used at computer (HKEY_CURRENT_USER) for application settings
		/// </summary>
		/// <returns></returns>
		private string GetContextKey()
		{
			// Example: server "db01", database "main" and project number 42 give
			// HKEY_CURRENT_USER\Software\galtenix\Projects\db01\main\42. This needs a current
			// project.
			string[] keys = { @"HKEY_CURRENT_USER\Software\galtenix", "Projects", ServerName, DatabaseName, ProjectBase.CurrentInstance.Number };
			return string.Join(@"\", keys);
		}

		private void ClearCache(CacheClearEvent e)
		{
			// Either flag, Database or Project, triggers a reload.
			if ((e.EventType & (CacheClearEventTypes.Database | CacheClearEventTypes.Project)) != 0)
			{
				// Reload is virtual, so a subclass override runs here too.
				Reload();
			}
		}
	}
}
