using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using ArchicadPluginInstaller.Localization;
using DotNetWindowsRegistry;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Lookup order for the Add-On folder: the "Actual Path" of the instance's "Add-On Manager"
	/// key if that folder exists, then the home folder joined with the localized folder name of
	/// the instance's language (or every known name when the language is unknown).
	/// </summary>
	public sealed class ArchicadFoldersProvider : IArchicadFoldersProvider
	{
		private const string AddOnManagerKey = "Add-On Manager";
		private const string ActualPathValue = "Actual Path";
		private const string LanguageValue = "language";

		private readonly IFileSystem fileSystem;
		private readonly IAddOnFolderNameResolver folderNameResolver;

		public ArchicadFoldersProvider(IFileSystem fileSystem, IAddOnFolderNameResolver folderNameResolver)
		{
			this.fileSystem = fileSystem;
			this.folderNameResolver = folderNameResolver;
		}

		public string GetHomeFolderPath(IRegistryKey productKey, string instanceName)
		{
			using (var instanceKey = productKey.OpenSubKey(instanceName))
			{
				var exePath = instanceKey?.GetValue(string.Empty) as string;
				if (string.IsNullOrWhiteSpace(exePath) || !fileSystem.File.Exists(exePath))
				{
					return null;
				}

				var homeFolder = fileSystem.Path.GetDirectoryName(exePath);
				return string.IsNullOrWhiteSpace(homeFolder) ? null : homeFolder;
			}
		}

		public string GetAddOnFolderPath(IRegistryKey productKey, string instanceName, out string error)
		{
			error = null;
			using (var instanceKey = productKey.OpenSubKey(instanceName))
			{
				using (var addOnKey = instanceKey?.OpenSubKey(AddOnManagerKey))
				{
					// A registry path whose folder no longer exists is ignored.
					var actualPath = addOnKey?.GetValue(ActualPathValue) as string;
					if (!string.IsNullOrWhiteSpace(actualPath) && fileSystem.Directory.Exists(actualPath))
					{
						return actualPath;
					}
				}

				var homeFolder = GetHomeFolderPath(productKey, instanceName);
				if (homeFolder == null)
				{
					error = $"{instanceName}: the home directory was not found";
					return null;
				}

				var locale = GetLocale(instanceKey);
				IReadOnlyList<string> candidates = locale.HasValue
					? new[] { folderNameResolver.GetNameFor(locale.Value) }
					: folderNameResolver.AllPossibleNames.ToList();

				var found = candidates
					.Select(name => fileSystem.Path.Combine(homeFolder, name))
					.FirstOrDefault(path => fileSystem.Directory.Exists(path));
				if (found != null)
				{
					return found;
				}

				error = $"Searched locations for locale {(locale.HasValue ? locale.Value.ToString() : "<unknown>")}:" + Environment.NewLine +
				        string.Join(Environment.NewLine, candidates.Select(name => fileSystem.Path.Combine(homeFolder, name)));
				return null;
			}
		}

		/// <summary>
		/// The "language" value parsed without case (e.g. "ger"); null when missing or unknown.
		/// </summary>
		private static Locale? GetLocale(IRegistryKey instanceKey)
		{
			var value = instanceKey?.GetValue(LanguageValue) as string;
			if (string.IsNullOrWhiteSpace(value) || !Enum.TryParse(value, true, out Locale locale))
			{
				return null;
			}

			return locale;
		}
	}
}
