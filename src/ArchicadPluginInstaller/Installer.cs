using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using System.Security.Cryptography;
using DotNetWindowsRegistry;
using Languages;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// The add-on's files lie beside the installer (its working directory): per Archicad version
	/// "galteNixAddIn{version}_x64.apx" with its localized "*.apx.mui" files in subfolders, which go
	/// into the Add-On folder, and "galteNixInteroperability{version}_x64.dll", which goes into the
	/// Archicad home folder. The installer runs elevated and copies or deletes them itself.
	/// </summary>
	public sealed class Installer : IInstaller
	{
		private const string GaltenixRegistryPath = @"HKEY_CURRENT_USER\Software\galteNix";
		private const string GaltenixLibraryFolderRegKey = "archicad-addon-galtenix-folder-path";
		private const string ArchicadProcessName = "ArchiCAD";
		private const string AddOnFileName = "galteNixAddIn{0}_x64.apx";
		private const string InteroperabilityFileName = "galteNixInteroperability{0}_x64.dll";

		private readonly IArchicadInstancesProvider instancesProvider;
		private readonly IFileSystem fileSystem;
		private readonly IRegistry registry;
		private readonly IShellProcessRunner processRunner;
		private readonly IFileLoggerService logger;

		public Installer(IArchicadInstancesProvider instancesProvider, IFileSystem fileSystem, IRegistry registry, IShellProcessRunner processRunner, IFileLoggerService logger)
		{
			this.instancesProvider = instancesProvider;
			this.fileSystem = fileSystem;
			this.registry = registry;
			this.processRunner = processRunner;
			this.logger = logger;
		}

		private string SourceFolder => fileSystem.Directory.GetCurrentDirectory();

		public bool AllAddOnInstalledAndUpToDate()
		{
			// Installations without source files are ignored; with none left, All() is true.
			return GetPlans()
				.Where(plan => plan.AddOnExists)
				.All(IsUpToDate);
		}

		public bool AnyAddOnInstalled()
		{
			return GetPlans().Any(plan => plan.IsInstalled);
		}

		public IReadOnlyList<string> GetInstanceNamesForInstallation()
		{
			return GetPlans()
				.Where(plan => plan.Instance.IsValid && plan.AddOnExists && !IsUpToDate(plan))
				.Select(plan => plan.Instance.FullName)
				.ToList();
		}

		public bool EnsureArchiCADNotRunning()
		{
			while (processRunner.IsProcessRunning(ArchicadProcessName))
			{
				var answer = System.Windows.Forms.MessageBox.Show(
					Language.GetLang("LANG_CLOSE_ARCHICAD_REQUEST"),
					Language.GetLang("LANG_ARCHICAD_IS_RUNNING"),
					System.Windows.Forms.MessageBoxButtons.RetryCancel,
					System.Windows.Forms.MessageBoxIcon.Warning);
				if (answer == System.Windows.Forms.DialogResult.Cancel)
				{
					return false;
				}
			}

			return true;
		}

		public InstallationResult Install()
		{
			var installed = new List<string>();
			var errors = new List<string>();

			foreach (var plan in GetPlans())
			{
				var instance = plan.Instance;
				if (!instance.IsValid)
				{
					errors.Add(Language.GetLang("LANG_THE_ADD_ON_DIRECTORY_FOR_X_WAS_NOT_FOUND", instance.FullName) + Environment.NewLine + instance.AddOnFolderError);
					continue;
				}

				// Installations without the add-on's source files are left out silently.
				if (!plan.AddOnExists)
				{
					continue;
				}

				if (!plan.LibrariesExist)
				{
					errors.Add(Language.GetLang("LANG_THE_GALTENIX_LIBRARIES_FOR_X_WAS_NOT_FOUND", instance.FullName));
					continue;
				}

				try
				{
					foreach (var (source, target) in plan.Copies)
					{
						fileSystem.Directory.CreateDirectory(fileSystem.Path.GetDirectoryName(target));
						fileSystem.File.Copy(source, target, true);
						logger.Log($"Copied {source} to {target}");
					}

					installed.Add(instance.FullName);
				}
				catch (Exception exc)
				{
					logger.LogError($"Installing the add-on for {instance.FullName} failed", exc);
					errors.Add($"{instance.FullName}: {exc.Message}");
				}
			}

			if (installed.Any())
			{
				// The add-on finds the galteNix libraries through this value.
				registry.SetValue(GaltenixRegistryPath, GaltenixLibraryFolderRegKey, SourceFolder);
			}

			return new InstallationResult(installed, errors);
		}

		public InstallationResult Uninstall()
		{
			var removed = new List<string>();
			var errors = new List<string>();

			// Target paths are built from the source file list, so only files that exist beside the
			// installer are removed.
			foreach (var plan in GetPlans().Where(plan => plan.Instance.IsValid))
			{
				try
				{
					var targets = plan.Copies.Select(copy => copy.Target).Where(fileSystem.File.Exists).ToList();
					foreach (var target in targets)
					{
						fileSystem.File.Delete(target);
						logger.Log($"Deleted {target}");
					}

					if (targets.Any())
					{
						removed.Add(plan.Instance.FullName);
					}
				}
				catch (Exception exc)
				{
					logger.LogError($"Removing the add-on for {plan.Instance.FullName} failed", exc);
					errors.Add($"{plan.Instance.FullName}: {exc.Message}");
				}
			}

			return new InstallationResult(removed, errors);
		}

		/// <summary>
		/// Compares each installed add-on file with its source by hash. The libraries in the home
		/// folder are not compared.
		/// </summary>
		private bool IsUpToDate(InstancePlan plan)
		{
			if (!plan.IsInstalled)
			{
				return false;
			}

			using (var md5 = MD5.Create())
			{
				foreach (var (source, target) in plan.AddOnCopies)
				{
					var sourceHash = md5.ComputeHash(fileSystem.File.ReadAllBytes(source));
					var installedHash = md5.ComputeHash(fileSystem.File.ReadAllBytes(target));
					if (!sourceHash.SequenceEqual(installedHash))
					{
						return false;
					}
				}
			}

			return true;
		}

		private List<InstancePlan> GetPlans()
		{
			return instancesProvider.GetInstances()
				.Select(instance => new InstancePlan(instance,
					instance.IsValid ? GetSourceFiles(string.Format(AddOnFileName, instance.Version), instance.AddOnFolderPath) : new List<(string, string)>(),
					GetSourceFiles(string.Format(InteroperabilityFileName, instance.Version), instance.HomeFolderPath),
					fileSystem))
				.ToList();
		}

		/// <summary>
		/// The main file first, then every "&lt;fileName&gt;.mui" below the source folder, each kept in
		/// its parent folder's name (e.g. "DEU\a.apx.mui"). Empty when the main file is missing.
		/// </summary>
		private List<(string Source, string Target)> GetSourceFiles(string fileName, string targetFolder)
		{
			var files = new List<(string, string)>();
			var sourcePath = fileSystem.Path.Combine(SourceFolder, fileName);
			if (!fileSystem.File.Exists(sourcePath))
			{
				return files;
			}

			files.Add((sourcePath, fileSystem.Path.Combine(targetFolder, fileName)));
			foreach (var muiFile in fileSystem.Directory.EnumerateFiles(SourceFolder, fileName + ".mui", System.IO.SearchOption.AllDirectories))
			{
				var parentFolder = fileSystem.Path.GetFileName(fileSystem.Path.GetDirectoryName(muiFile));
				files.Add((muiFile, fileSystem.Path.Combine(targetFolder, parentFolder, fileSystem.Path.GetFileName(muiFile))));
			}

			return files;
		}

		private sealed class InstancePlan
		{
			private readonly IFileSystem fileSystem;

			public InstancePlan(ArchicadInstance instance, List<(string Source, string Target)> addOnCopies, List<(string Source, string Target)> libraryCopies, IFileSystem fileSystem)
			{
				Instance = instance;
				AddOnCopies = addOnCopies;
				LibraryCopies = libraryCopies;
				this.fileSystem = fileSystem;
			}

			public ArchicadInstance Instance { get; }
			public List<(string Source, string Target)> AddOnCopies { get; }
			public List<(string Source, string Target)> LibraryCopies { get; }
			public IEnumerable<(string Source, string Target)> Copies => AddOnCopies.Concat(LibraryCopies);
			public bool AddOnExists => AddOnCopies.Any();
			public bool LibrariesExist => LibraryCopies.Any();

			public bool IsInstalled => Instance.IsValid && AddOnExists && Copies.All(copy => fileSystem.File.Exists(copy.Target));
		}
	}
}
