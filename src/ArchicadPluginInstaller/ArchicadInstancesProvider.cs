using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DotNetWindowsRegistry;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// Reads HKEY_CURRENT_USER\Software\GRAPHISOFT: each product key (ArchiCAD-64, ArchiCAD) holds
	/// one subkey per installation, named e.g. "ArchiCAD 24.0.0 INT R1". An installation is listed
	/// when its version is supported and its home folder resolves.
	/// </summary>
	public sealed class ArchicadInstancesProvider : IArchicadInstancesProvider
	{
		private const string GraphisoftRegistryPath = @"Software\GRAPHISOFT";

		/// <summary>
		/// Versions are compared as exact strings against the digits captured by the key-name regex.
		/// </summary>
		public static readonly string[] SupportedVersions = { "17", "18", "19", "20", "21", "22", "23", "24", "25" };

		/// <summary>
		/// Product subkeys are matched case-insensitively against these names.
		/// </summary>
		public static readonly string[] SupportedProducts = { "ArchiCAD-64", "ArchiCAD" };

		private readonly IRegistry registry;
		private readonly IArchicadFoldersProvider foldersProvider;

		public ArchicadInstancesProvider(IRegistry registry, IArchicadFoldersProvider foldersProvider)
		{
			this.registry = registry;
			this.foldersProvider = foldersProvider;
		}

		public IReadOnlyList<ArchicadInstance> GetInstances()
		{
			var instances = new List<ArchicadInstance>();
			using (var graphisoftKey = registry.CurrentUser.OpenSubKey(GraphisoftRegistryPath))
			{
				if (graphisoftKey == null)
				{
					return instances;
				}

				var productNames = graphisoftKey.GetSubKeyNames()
					.Where(name => SupportedProducts.Contains(name, StringComparer.InvariantCultureIgnoreCase));
				foreach (var productName in productNames)
				{
					using (var productKey = graphisoftKey.OpenSubKey(productName))
					{
						if (productKey != null)
						{
							instances.AddRange(GetInstances(productKey));
						}
					}
				}
			}

			return instances;
		}

		private IEnumerable<ArchicadInstance> GetInstances(IRegistryKey productKey)
		{
			foreach (var keyName in productKey.GetSubKeyNames())
			{
				// Group 2 is the run of digits after the first whitespace, and it must be followed
				// by at least one more character.
				var match = Regex.Match(keyName, @"ArchiCAD.?(.?|64)\s(\d+).+", RegexOptions.IgnoreCase);
				if (!match.Success)
				{
					continue;
				}

				var version = match.Groups[2].Value;
				if (!SupportedVersions.Contains(version))
				{
					continue;
				}

				// An installation is listed only if its home folder resolves. A missing Add-On
				// folder does not exclude it; it is listed as invalid instead.
				var homeFolder = foldersProvider.GetHomeFolderPath(productKey, keyName);
				if (homeFolder == null)
				{
					continue;
				}

				var addOnFolder = foldersProvider.GetAddOnFolderPath(productKey, keyName, out var error);
				yield return new ArchicadInstance(keyName, version, homeFolder, addOnFolder, error);
			}
		}
	}
}
