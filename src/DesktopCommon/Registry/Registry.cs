/*
 * Reads and writes per-user application settings in the Windows registry through the static
 * Microsoft.Win32.Registry.GetValue and SetValue calls, addressing each setting by an IKey that
 * supplies a full path and a value name. Key builds that value name as prefix + base name +
 * suffix, and it holds the shared static instances the rest of the program reads and writes.
 * Booleans are stored as the strings "1" and "0", so a value should be written and read through
 * the matching pair of methods. Only ClearValue opens a subkey directly, and it acts only on paths
 * under HKEY_CURRENT_USER.
 */
using System;
using Domain;
using Microsoft.Win32;
using Infrastructure.Extensions;

namespace Desktop.Common.Registry
{
	/// <summary>All application related keys in registry should be added to this static class, with two methods for getting and setting the value of the given key, i.e.; filter strings should use the <see cref="ReadString(IKey)"/> and <see cref="WriteString"/> methods.
	/// Default registry location is <see cref="Key.REGPATH"/> in HKEY_CURRENT_USER found in property “HKEY_CURRENT_USER\\Software”.
	/// If the registry value should not be prepended with "revitplugin-", pass false for the <c>prefixRevitKey</c> argument.
	/// </summary>
	public static class Registry
	{
		public static bool ReadBoolean(IKey key)
		{
			// Only a stored string of exactly "1" counts as true; a missing value gives the empty
			// default and a missing subkey gives null, and both compare false. A value stored as a
			// non-string type makes the cast throw.
			return (string)Microsoft.Win32.Registry.GetValue(key.RegistryPath, key.RegistryKey, string.Empty) == "1";
		}

		public static bool ReadBooleanDefaultTrue(IKey key)
		{
			// Opposite default from ReadBoolean: anything other than a stored "0", including a
			// missing value or subkey, reads as true.
			return (string)Microsoft.Win32.Registry.GetValue(key.RegistryPath, key.RegistryKey, string.Empty) != "0";
		}

		public static int ReadInt(IKey key)
		{
			return ReadInt(key, 0);
		}

		public static int ReadInt(IKey key, int defaultValue)
		{
			// GetValue returns defaultValue when the value name is absent and null when the subkey
			// is absent; the ?? covers the null case, so both fall back to defaultValue. A value
			// that is not a DWORD, such as one written as a string, fails the unboxing cast.
			return (int)(Microsoft.Win32.Registry.GetValue(key.RegistryPath, key.RegistryKey, defaultValue) ?? defaultValue);
		}

		public static string ReadString(IKey key)
		{
			return ReadString(key, string.Empty);
		}

		public static string ReadString(IKey key, string defaultValue)
		{
			// A missing subkey yields null from GetValue, which the ?? turns into defaultValue, so
			// callers never get null unless they pass null as the default.
			return (string)Microsoft.Win32.Registry.GetValue(key.RegistryPath, key.RegistryKey, defaultValue) ?? defaultValue;
		}

		public static string[] ReadStringArray(IKey key)
		{
			// Expects a multi-string value, which GetValue returns as string[]; a missing value or
			// subkey gives an empty array.
			return (string[])Microsoft.Win32.Registry.GetValue(key.RegistryPath, key.RegistryKey, new string[] { }) ?? new string[] { };
		}

		public static void WriteBoolean(IKey key, bool value)
		{
			// Writes a string rather than a DWORD, because ReadBoolean and ReadBooleanDefaultTrue
			// compare against the strings "1" and "0".
			Microsoft.Win32.Registry.SetValue(key.RegistryPath, key.RegistryKey, value ? "1" : "0");
		}

		public static void WriteInt(IKey key, int value)
		{
			// A boxed int is stored as a DWORD, which is the type ReadInt can unbox.
			Microsoft.Win32.Registry.SetValue(key.RegistryPath, key.RegistryKey, value);
		}

		public static void WriteString(IKey key, string value)
		{
			// Null is replaced with the empty string because SetValue does not accept a null
			// value.
			Microsoft.Win32.Registry.SetValue(key.RegistryPath, key.RegistryKey, value ?? string.Empty);
		}

		public static void WriteStringArray(IKey key, string[] value)
		{
			// A string[] is stored as a multi-string value, matching ReadStringArray.
			Microsoft.Win32.Registry.SetValue(key.RegistryPath, key.RegistryKey, value);
		}

		public static void ClearValue(IKey keyToDelete)
		{
			// Other hives are ignored without error, because the value is deleted through
			// Registry.CurrentUser below.
			if (!keyToDelete.RegistryPath.StartsWith(@"HKEY_CURRENT_USER\", StringComparison.Ordinal)) { return; }

			var relativePath = keyToDelete.RegistryPath.RemoveFirst(@"HKEY_CURRENT_USER\");
			// Opened writable so DeleteValue is allowed; the using block releases the handle on
			// every path out.
			using (var subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(relativePath, true))
			{
				// A subkey that does not exist means there is nothing to delete.
				if (subKey == null) { return; }

				// Checked first because DeleteValue throws when the named value does not exist.
				if (subKey.GetValue(keyToDelete.RegistryKey) != null)
				{
					subKey.DeleteValue(keyToDelete.RegistryKey);
				}
			}
		}

		public sealed class Key : IKey
		{
			/// <summary>
			/// Relative form of REGPATH, for callers that open keys under Registry.CurrentUser
			/// rather than passing a full path.
			/// </summary>
			public const string HKEY_CURRENT_USER_RELATIVE_REGISTRY_PATH = @"Software\galtenix";
			public const string REGPATH = @"HKEY_CURRENT_USER\" + HKEY_CURRENT_USER_RELATIVE_REGISTRY_PATH;
			/// <summary>
			/// Full path of a per-user ODBC data source entry, used by the connection keys further
			/// down.
			/// </summary>
			private const string REGPATHODBC = @"HKEY_CURRENT_USER\Software\ODBC\ODBC.INI\prisatra";
			/// <summary>
			/// Plain value-name constant, not a Key, so it gets no prefix and no path of its own.
			/// </summary>
			public const string ViewerHighlightOccurrences = "viewer-highlight-occurrences";

			/// <summary>
			/// Base name only; the stored value name is built in RegistryKey.
			/// </summary>
			private readonly string registryKey;
			/// <summary>
			/// Not readonly so that WithPrefix and WithSuffix can set it in an object initializer
			/// on the copy they return.
			/// </summary>
			private string registryPrefix;
			private string registrySuffix;

			/// <summary>
			/// By default the value name gets Prefix.RevitPlugin in front and lives under REGPATH;
			/// for example, new Key("track-changes") reads and writes "revitplugin-track-changes".
			/// </summary>
			public Key(string registryKey, bool prefixRevitKey = true, string path = REGPATH)
			{
				this.registryKey = registryKey;
				this.registryPrefix = prefixRevitKey ? Prefix.RevitPlugin : string.Empty;
				this.registrySuffix = string.Empty;
				// Must be a full path that begins with a root name such as HKEY_CURRENT_USER,
				// since GetValue and SetValue take it as the key name.
				RegistryPath = path;
			}

			/// <summary>
			/// Read each time ReportFavorites or ReportRecentlyUsed is taken, so they follow its
			/// latest value.
			/// </summary>
			public static string ProjectRegistryKeyPrefix { get; set; }
			/// <summary>
			/// Null until some caller assigns it; nothing here gives it a value.
			/// </summary>
			public static Key LastUsedRdsViewFilter { get; set; }

		#region Key values

			/// <summary> Revit Plugin fields. </summary>
			public static readonly Key TrackChanges = new Key("track-changes");

			/// <summary>
			/// Like the other static keys built with one argument, this one is prefixed and stored
			/// under REGPATH.
			/// </summary>
			public static readonly Key GaltenixRoomFilter = new Key("galtenix-room-filter");
			public static readonly Key GaltenixRoomFilterField = new Key("galtenix-room-filter_field");
			public static readonly Key GaltenixArticleFilter = new Key("galtenix-article-filter");
			public static readonly Key GaltenixArticleFilterField = new Key("galtenix-article-filter_field");
			public static readonly Key GaltenixLinkRoomLastLevel = new Key("galtenix-last-level");
			public static readonly Key GaltenixLinkArticleLastLevel = new Key("galtenix-article-last-level");

			public static readonly Key RevitRoomFilter = new Key("revit-room-filter");

			public static readonly Key ModelRoomFilter = new Key("model-room-filter");
			public static readonly Key ModelArticleFilter = new Key("model-article-filter");

			public static readonly Key GaltenixRoomTemplateFilter = new Key("galtenix-room-template-filter");
			public static readonly Key GaltenixRoomTemplateFilterField = new Key("galtenix-room-template-filter_field");

			public static readonly Key GaltenixRoomLevelFilter = new Key("galtenix-room-level-filter");
			public static readonly Key GaltenixRoomLevelFilterField = new Key("galtenix-room-level-filter_field");

			public static readonly Key AddRoom = new Key("addroom");
			public static readonly Key DeleteRoom = new Key("delroom");
			public static readonly Key ClearRevit = new Key("clearrevit");

			public static readonly Key AddRoomsToGaltenix = new Key("addRoomToGaltenix");
			public static readonly Key DeleteRoomsInGaltenix = new Key("deleteRoomFromGaltenix");
			public static readonly Key ClearGaltenix = new Key("clearGaltenix");
			public static readonly Key ClearGaltenixRooms = new Key("clearGaltenixRooms");
			public static readonly Key ClearGaltenixArticles = new Key("clearGaltenixArticles");

			public static readonly Key UpdateRoom = new Key("updateroom");
			public static readonly Key UpdateArticle = new Key("updatearticle");
			public static readonly Key UpdateOccurrenceData = new Key("updateoccurrence");
			public static readonly Key UpdateRoomWhenLink = new Key("updateroom-linking");
			public static readonly Key UpdateArticleWhenLink = new Key("update-article-linking");
			public static readonly Key HideLinkedGaltenixItems = new Key("hide-linked-galtenix-items");
			public static readonly Key HideLinkedGaltenixRooms = new Key("hide-linked-galtenix-rooms");
			public static readonly Key UpdateModel = new Key("update-model");

			public static readonly Key UploadToCentralModel = new Key("upload-to-central-model");

			public static readonly Key OnlyPrimaryDesignOption = new Key("OnlyPrimaryDesignOption");

			public static readonly Key Split = new Key("split");
			public static readonly Key SplitCompletely = new Key("split-completely");
			public static readonly Key SplitBySystemMembership = new Key("split-by-system-membership");

			public static readonly Key DeletePictures = new Key("deletepictures");
			public static readonly Key UploadPictures = new Key("uploadpictures");

			public static readonly Key GenerateKeyPlanView = new Key("generatekeyplanview");
			public static readonly Key GenerateDetailCeilingPlanView = new Key("generatedetailceilingplanview");
			public static readonly Key DoNotDeleteImageViews = new Key("donotdeleteimageviews");

			public static readonly Key SynchronizeProjectInformation = new Key("synchronize-project-information");

			public static readonly Key MatchOccurrencesRandomly = new Key("random-matching-occurrences");

			// On/off option for Revit SyncOccurrences
			public static readonly Key CreateExtraItemsInDatabase = new Key("create-extra-items-in-db");

			// On/off option for Revit SyncOccurrences
			public static readonly Key SynchronizeNotLinkedItems = new Key("sync-not-linked");

			// On/off option for Revit SyncOccurrences
			public static readonly Key LinkMatchedItems = new Key("link-matched");

			public static readonly Key RoomConfiguration = new Key("room-configuration");
			public static readonly Key ProjectInformationConfiguration = new Key("project-information-configuration");

			public static readonly Key SpaceConfiguration = new Key("space-configuration");

			public static readonly Key StdRoomRoomConfiguration = new Key("room-template-configuration");
			public static readonly Key StdRoomSpaceConfiguration = new Key("space-template-configuration");

			public static readonly Key RoomLevelConfiguration = new Key("area-roomlevel-configuration");
			public static readonly Key GaltenixItemType = new Key("galtenix-item-type");
			public static readonly Key ArticleResponsibility = new Key("article-responsibility");
			public static readonly Key ArticleConfiguration = new Key("article-configuration");
			public static readonly Key OccurrenceConfiguration = new Key("occurrence-configuration");
			public static readonly Key SystemConfiguration = new Key("system-configuration");
			public static readonly Key CurrentDiscipline = new Key("current-mep-discipline");
			public static readonly Key MechanicalSystemConfiguration = new Key("mechanical-system-configuration");
			public static readonly Key ElectricalSystemConfiguration = new Key("electrical-system-configuration");
			public static readonly Key PipingSystemConfiguration = new Key("piping-system-configuration");
			/// <summary>
			/// The prefix is still added, so the stored name becomes
			/// "revitplugin-revitplugin-family-categories".
			/// </summary>
			public static readonly Key RevitCategories = new Key("revitplugin-family-categories");

			public static readonly Key EquipmentOptionsHideSubArticles = new Key("hide-sub-ffe");
			public static readonly Key EquipmentOptionsHideNotToBeModeled = new Key("hide-not-to-be-modeled");
			public static readonly Key EquipmentOptionsLookInLinkedModels = new Key("look-for-families-in-linked-models");
			public static readonly Key ModelEquipmentRevitFilter = new Key("modelequipment-revitfilter");
			public static readonly Key ModelEquipmentConfigurationFilter = new Key("modelequipment-configurationfilter");
			public static readonly Key ModelEquipmentItemFilter = new Key("modelequipment-listfilter");
			public static readonly Key RoomEquipmentItemFilter = new Key("roomequipment-listfilter");

			public static readonly Key SkipInstallation = new Key("skip-installation");
			public static readonly Key ShowInModelOnSelection = new Key("show-on-selection");
			public static readonly Key ShowModelgroups = new Key("show-model-groups");

			public static readonly Key ExportImageSize = new Key("imagesize");
			public static readonly Key ExportImageResolution = new Key("imageresolution");
			public static readonly Key ImportSystemTraverseConnectors = new Key("traverse-connectors");
			public static readonly Key MidafenDefaultLayout = new Key("tidadefaultlayout");

			/// <summary>
			/// Built with prefixRevitKey false, so the value name is stored exactly as given.
			/// </summary>
			public static readonly Key DefaultListPageSize = new Key("default-list-page-size", false);

			public static readonly Key RoomBoudingBoxExport = new Key("room-boudingbox-export");

			public static readonly Key ArticleSyncGenerateNew3DImages = new Key("itemsync-generate-new-3d-images");
			public static readonly Key ArticleSyncDeleteExistingImages = new Key("itemsync-delete-existing-images");
			public static readonly Key ArticleSyncUploadExisting3DViews = new Key("itemsync-upload-existing-3d-views");
			public static readonly Key ArticleSyncUploadExisting2DViews = new Key("itemsync-upload-existing-2d-views");
			public static readonly Key ArticleSyncUploadExistingElevationViews = new Key("itemsync-upload-existing-elevation-views");
			public static readonly Key ArticleSyncAddImage = new Key("itemsync-add-image");
			public static readonly Key ArticleSyncImportOccurrences = new Key("itemsync-import-occurrences");
			public static readonly Key ArticleSyncUploadFamilyFiles = new Key("itemsync-upload-family-files");
			public static readonly Key ArticleSyncDownloadFamilyFiles = new Key("itemsync-download-family-files");
			public static readonly Key ArticleSyncSyncSubs = new Key("itemsync-syncsubs");

			public static readonly Key SyncSystemData = new Key("system-sync-data");

			public static readonly Key HideNestedFamilies = new Key("hide-nested-families");

			/// <summary>
			/// Uses ProjectRegistryKeyPrefix, as it is when the key is taken, as the full path.
			/// </summary>
			public static Key ReportFavorites => new Key("report_favorites", false, ProjectRegistryKeyPrefix);

			/// <summary>
			/// A new Key is built on every get, so ProjectRegistryKeyPrefix must already hold a
			/// full registry path beginning with a root name whenever this is read.
			/// </summary>
			public static Key ReportRecentlyUsed => new Key("report_Recently_used", false, ProjectRegistryKeyPrefix);

			/// <summary> Corresponds to the user name item on the ODBC provider page </summary>
			public static readonly Key Username = new Key("Username", false, REGPATHODBC);

		#endregion Key values

			/// <summary> Corresponds to the DSN item on the ODBC provider page (named 'Database' there) </summary>
			public static readonly Key Database = new Key("Database", false, REGPATHODBC);

			/// <summary> Corresponds to the Server item on the ODBC provider page </summary>
			public static readonly Key ServerName = new Key("Servername", false, REGPATHODBC);

			/// <summary> List of database names. </summary>
			public static readonly Key DatabaseList = new Key("DatabaseList", false);

			/// <summary> List of PC names or IP addresses of database servers (e.g. <c>localhost</c>, <c>203.0.113.10</c>) </summary>
			public static readonly Key ServerList = new Key("ServerList", false);

			/// <summary> The web (OIDC) sign-in servers: one entry each, "OIDC server URL|SQL proxy URL|database server" </summary>
			public static readonly Key WebLoginServerList = new Key("WebLoginServerList", false);

			/// <summary>
			/// Returns a copy and leaves the shared static Key unchanged. Passing false only avoids
			/// the default prefix, which the initializer then replaces; the path and any suffix are
			/// kept. For example, TrackChanges.WithPrefix(Prefix.Ifc) gives "ifc-track-changes".
			/// </summary>
			public Key WithPrefix(string prefix)
			{
				return new Key(registryKey, false, RegistryPath) { registryPrefix = prefix, registrySuffix = registrySuffix };
			}

			/// <summary>
			/// Keeps the current prefix and path and replaces only the suffix; for example,
			/// TrackChanges.WithSuffix(Suffix.SyncOccurrencesWindow) gives
			/// "revitplugin-track-changes-occurrences". Calls can be chained with WithPrefix.
			/// </summary>
			public Key WithSuffix(string suffix)
			{
				return new Key(registryKey, false, RegistryPath) { registryPrefix = registryPrefix, registrySuffix = suffix };
			}

			/// <summary> Gets the registry key for writing and reading for any property. </summary>
			/// <value> The registry key. </value>
			public string RegistryKey
			{
				// Rebuilt on each read, so the copies made by WithPrefix and WithSuffix report
				// their own combined names.
				get { return registryPrefix + registryKey + registrySuffix; }
			}

			/// <summary>Path for where to store registry values.</summary>
			public string RegistryPath { get; }
		}

		/// <summary>
		/// The only contract the read, write and clear methods depend on, so any type that supplies
		/// a full path and a value name can be used with them.
		/// </summary>
		public interface IKey
		{
			string RegistryKey { get; }

			string RegistryPath { get; }
		}

		/// <summary>
		/// Value-name prefixes meant for WithPrefix; only RevitPlugin is applied automatically, by
		/// the Key constructor.
		/// </summary>
		public static class Prefix
		{
			public const string ArchiCAD = "archicad-addon-";
			public const string RevitPlugin = "revitplugin-";
			public const string Ifc = "ifc-";
		}

		/// <summary>
		/// Value-name suffixes meant for WithSuffix, appended after the base name.
		/// </summary>
		public static class Suffix
		{
			public const string SyncOccurrencesWindow = "-occurrences";
		}
	}
}
