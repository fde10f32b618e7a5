/*
 * Finds ArchiCAD installations of supported versions under the current user's GRAPHISOFT registry
 * key, then installs or removes add-on files for each one by running an elevated cmd.exe.
 * GetInstance builds an Installer only when that key has subkeys. Its constructor turns each
 * matching version key into an ArchiCadInstanceInfo, which lists the add-on file and the
 * interoperability library found in the current directory, plus their .mui files, each with an MD5
 * hash. Register chains xcopy commands for all usable instances and reports registry-detected
 * problems once per instance name. UnRegister chains DEL commands the same way, and
 * AllAddOnInstalledAndUpToDate compares the hashes of installed add-on files with the source
 * hashes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using Integration.Concepts.Syntax;
using Infrastructure.Syntax;
using Infrastructure.Exceptions;
using Languages;
using Microsoft.Win32;
using Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts;
using Infrastructure;
using Infrastructure.Extensions;
using Infrastructure.Helpers;
using TaskDialogInterop;
using Frontend.Infrastructure;

namespace Torvoza.Galtenix.AddOns.ArchiCAD
{
    public class Installer
    {
        /// <summary>
        /// Name of a value under GaltenixRegistryPath. It holds a string array of the instance
        /// names whose registration problem has already been shown, so that each problem is
        /// reported only once.
        /// </summary>
        private const string ExceptionReportedRegKey = "archicad-problem-reported";
        /// <summary>
        /// Name of the value where Register stores SourceFolder. It is written on every Register
        /// run that gets past the early failure check.
        /// </summary>
        private const string GaltenixLibraryFolderRegKey = "archicad-addon-galtenix-folder-path";
        /// <summary>
        /// Written with the hive prefix because Registry.GetValue and Registry.SetValue take a full
        /// key path.
        /// </summary>
        private const string GaltenixRegistryPath = @"HKEY_CURRENT_USER\Software\galteNix";
        /// <summary>
        /// Relative to Registry.CurrentUser and opened with OpenSubKey.
        /// </summary>
        private const string GraphisoftRegistryPath = @"Software\GRAPHISOFT";

        /// <summary>
        /// {0} is filled with a matched version. For example, "22" gives galteNixAddIn22_x64.apx,
        /// which is looked up directly in SourceFolder.
        /// </summary>
        private const string OriginalApx64FileName = "galteNixAddIn{0}_x64.apx";
        private const string OriginalInteroperability64FileName = "galteNixInteroperability{0}_x64.dll";
        /// <summary>
        /// Compared by exact string equality with the second regex group in the constructor, so
        /// "22" matches but "022" does not.
        /// </summary>
        public static readonly string[] SupportedVersions = new[] { "17", "18", "19", "20", "21", "22", "23", "24", "25" };
        /// <summary>
        /// Matched case-insensitively against the subkey names directly under the GRAPHISOFT key.
        /// </summary>
        public static readonly string[] SupportedProducts = new[] { "ArchiCAD-64", "ArchiCAD" };

        /// <summary>
        /// Filled once by the constructor. Every instance method reads this list and never rebuilds
        /// it.
        /// </summary>
        private readonly List<ArchiCadInstanceInfo> acInstances;
        /// <summary>
        /// One hasher is shared by every ArchiCadInstanceInfo and by CheckAddOnIsUpToDate, so
        /// source hashes and installed hashes come from the same algorithm.
        /// </summary>
        private readonly MD5 hashAlgorithm;


        /// <summary>
        /// Private and reached only through GetInstance, which still owns the passed key and
        /// disposes it after construction returns.
        /// </summary>
        private Installer(RegistryKey graphisoftKey)
        {
            try
            {
                // A creation failure is rethrown as GaltenixException with the same message.
                hashAlgorithm = MD5Helper.Create();
            }
            catch (InvalidOperationException exc)
            {
                throw new GaltenixException(exc.Message);
            }

            acInstances = new List<ArchiCadInstanceInfo>();
            // Keeps only the product subkeys named in SupportedProducts and opens each one
            // read-only for the scan below.
            var graphisoftSubKeys = graphisoftKey.GetSubKeyNames()
                .Intersect(SupportedProducts, StringComparer.InvariantCultureIgnoreCase)
                .Select(graphisoftKey.OpenSubKey)
                .IgnoreNulls()
                .ToList();

            foreach (var graphisoftSubKey in graphisoftSubKeys)
            {
                // The getter built for this product key resolves the home folder and the add-on
                // folder of each version key beneath it.
                var addOnFolderPathGetter = GetAddOnFolderPathImplFactory.Build(graphisoftSubKey);
                foreach (var keyName in graphisoftSubKey.GetSubKeyNames())
                {
                    // Group 2 is the digits after whitespace, and ".+" needs at least one more
                    // character. For example, "ArchiCAD-64 22.0.0" matches with group 2 "22", but
                    // a bare "ArchiCAD 22" does not match.
                    var match = Regex.Match(keyName, @"ArchiCAD.?(.?|64)\s(\d+).+", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        // ReSharper disable once UnusedVariable
                        var extension = match.Groups[1].Value;
                        var version = match.Groups[2].Value;

                        if (SupportedVersions.Contains(version))
                        {
                            // Version keys without a resolvable home folder are dropped, and no
                            // entry or error is recorded for them.
                            Maybe<string> acFolder = addOnFolderPathGetter.GetHomeFolderPath(keyName);

                            if (acFolder.HasValue)
                            {
                                var acFolderPath = acFolder.Value;
                                ArchiCadInstanceInfo acInfo;

                                // A missing add-on folder still produces an entry. That entry has
                                // an empty AddOnFolderPath and an attached exception, which makes
                                // it invalid and reportable later by Register.
                                var addOnFolder = addOnFolderPathGetter.GetAddOnFolderPath(keyName);

                                if (addOnFolder.HasValue)
                                {
                                    acInfo = new ArchiCadInstanceInfo(keyName, acFolderPath, addOnFolder.Value, version, hashAlgorithm);
                                }
                                else
                                {
                                    acInfo = new ArchiCadInstanceInfo(keyName, acFolderPath, string.Empty, version, hashAlgorithm)
                                    {
                                        Exception = new AddOnFolderNotFound(acFolderPath, addOnFolder.Exception.Message)
                                    };
                                }

                                acInstances.Add(acInfo);
                            }
                        }
                    }
                }
            }

            // These subkeys were opened outside any using block, so they are disposed here once
            // scanning is finished.
            graphisoftSubKeys.DisposeAll();
        }


        /// <summary>
        /// Describes one ArchiCAD version key. Source files are gathered when the object is built,
        /// so if the source .apx is absent from SourceFolder, both file lists stay empty.
        /// </summary>
        public class ArchiCadInstanceInfo
        {
            public ArchiCadInstanceInfo(string fullName, string acFolderPath,
                string addOnFolderPath, string version, HashAlgorithm hashAlgorithm)
            {
                ACFolderPath = acFolderPath;
                AddOnFolderPath = addOnFolderPath;
                FullName = fullName;
                Version = version;

                // For version "22" this is galteNixAddIn22_x64.apx. It and its .mui files go to
                // AddOnFolderPath.
                var apExtensionFile = string.Format(OriginalApx64FileName, version);
                AddOnFiles = SourceFileInfo.GetAddonFiles(hashAlgorithm, apExtensionFile);
                // The interoperability library and its .mui files are installed into ACFolderPath
                // rather than into the add-on folder.
                NecessaryManagedLibraries = SourceFileInfo.GetAddonFiles(hashAlgorithm, string.Format(OriginalInteroperability64FileName, version));
            }

            public List<SourceFileInfo> AddOnFiles { get; private set; }
            public List<SourceFileInfo> NecessaryManagedLibraries { get; private set; }

            /// <summary>
            /// Checks that the source files still exist, not the installed ones, and is false for
            /// an empty list.
            /// </summary>
            public bool AddOnExists
            {
                get { return AddOnFiles.Any() && AddOnFiles.All(file => File.Exists(file.FilePath)); }
            }
            public bool NecessaryManagedLibraryExists
            {
                get { return NecessaryManagedLibraries.Any() && NecessaryManagedLibraries.All(file => File.Exists(file.FilePath)); }
            }

            public string ACFolderPath { get; private set; }
            public string AddOnFolderPath { get; private set; }
            public string Version { get; private set; }
            public string FullName { get; private set; }
            /// <summary>
            /// An instance becomes invalid only when an AddOnRegistrationException is attached, as
            /// the constructor does when the add-on folder is missing.
            /// </summary>
            public bool IsValid { get { return Exception == null; } }
            public AddOnRegistrationException Exception { get; set; }

            /// <summary>
            /// Looks for each source file at its target location. Because FileName of a .mui file
            /// includes its parent folder, that file is looked up in the same-named subfolder of
            /// the target. Empty file lists pass All, so a valid instance with no source files
            /// counts as installed.
            /// </summary>
            public bool IsAddOnInstalled
            {
                get
                {
                    return IsValid &&
                        AddOnFiles.All(f => File.Exists(Path.Combine(AddOnFolderPath, f.FileName))) &&
                        NecessaryManagedLibraries.All(f => File.Exists(Path.Combine(ACFolderPath, f.FileName)));
                }
            }
        }

        /// <summary>
        /// One file to copy. FileName is the name relative to the target folder, FilePath is the
        /// absolute source path, and HashCode is the hash of the source bytes.
        /// </summary>
        public class SourceFileInfo
        {
            /// <summary>
            /// Read once, when the type is initialized, so later changes to the current directory
            /// do not move it.
            /// </summary>
            public static readonly string SourceFolder = Directory.GetCurrentDirectory();

            public string FileName { get; private set; }
            public string FilePath { get; private set; }
            public byte[] HashCode { get; private set; }


            /// <summary>
            /// Walks the whole SourceFolder tree for names ending in fileName + ".mui" and keeps
            /// the last two path segments. For example, C:\app\en\galteNixAddIn22_x64.apx.mui gives
            /// FileName en\galteNixAddIn22_x64.apx.mui.
            /// </summary>
            public static List<SourceFileInfo> CollectMuiFiles(HashAlgorithm hashAlgorithm, string fileName)
            {
                var muiFiles = new List<SourceFileInfo>();
                foreach (var files in Directory.EnumerateFiles(SourceFolder, "*.*", SearchOption.AllDirectories)
                    .Where(s => s.EndsWith(fileName + ".mui")))
                {
                    var allFolders = files.Split(Path.DirectorySeparatorChar);
                    var fileAndFolders = allFolders.Skip(Math.Max(0, allFolders.Count() - 2)).ToArray();

                    // Paths with fewer than three segments are skipped, so every kept FileName
                    // includes a parent folder.
                    if (allFolders.Length > 2)
                    {
                        var relativeFileName = Path.Combine(fileAndFolders);
                        var fileInfo = new SourceFileInfo()
                        {
                            FileName = relativeFileName,
                            FilePath = files,
                            HashCode = hashAlgorithm.ComputeHash(File.ReadAllBytes(files))
                        };
                        muiFiles.Add(fileInfo);
                    }
                }
                return muiFiles;
            }

            /// <summary>
            /// Returns an empty list when the main file is missing, so .mui files are gathered only
            /// alongside an existing main file. When present, the main file is always first in the
            /// list.
            /// </summary>
            public static List<SourceFileInfo> GetAddonFiles(HashAlgorithm hashAlgorithm, string fileName)
            {
                var allFiles = new List<SourceFileInfo>();
                var sourcePath = Path.Combine(SourceFolder, fileName);
                if (File.Exists(sourcePath))
                {
                    allFiles.Add(new SourceFileInfo()
                    {
                        FileName = fileName,
                        FilePath = sourcePath,
                        HashCode = hashAlgorithm.ComputeHash(File.ReadAllBytes(sourcePath))
                    });
                    allFiles = allFiles.Concat(CollectMuiFiles(hashAlgorithm, fileName)).ToList();
                }
                return allFiles;
            }
        }

        static bool IsArchicadRunning()
        {
            // True while at least one process named ArchiCAD exists.
            using (var processes = EnumerableDisposer.Create(Process.GetProcessesByName("ArchiCAD")))
                return processes.Items.Any();
        }

        /// <summary>
        /// Returns null when the GRAPHISOFT key is missing or has no subkeys, so every caller has
        /// to handle null.
        /// </summary>
        public static Installer GetInstance()
        {
            using (var currentUserGraphisoftSubKey = Registry.CurrentUser.OpenSubKey(GraphisoftRegistryPath))
                if (currentUserGraphisoftSubKey != null && currentUserGraphisoftSubKey.GetSubKeyNames().Length != 0)
                    return new Installer(currentUserGraphisoftSubKey);
            return null;
        }

        public static bool EnsureArchiCADNotRunning()
        {
            // Each Retry checks the running processes again, so the loop ends only when ArchiCAD
            // has exited (true) or the user chooses Cancel (false).
            while (IsArchicadRunning())
                if (System.Windows.Forms.MessageBox.Show(Language.GetLang("LANG_CLOSE_ARCHICAD_REQUEST"),
                    Language.GetLang("LANG_ARCHICAD_IS_RUNNING"),
                    System.Windows.Forms.MessageBoxButtons.RetryCancel,
                    System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                    return false;
            return true;
        }

        /// <summary>
        /// Tests only whether the GRAPHISOFT key exists. This can be true while GetInstance returns
        /// null or finds no supported version.
        /// </summary>
        public static bool IsAnyArchiCadInstalled()
        {
            using (var graphisoftSubKey = Registry.CurrentUser.OpenSubKey(GraphisoftRegistryPath))
                return graphisoftSubKey != null;
        }

        /// <summary>
        /// Unlike the constructor, this lists every version key with a resolvable home folder,
        /// without the regex or the SupportedVersions filter.
        /// </summary>
        public static List<string> GetInstanceNames()
        {
            var graphisoftKey = Registry.CurrentUser.OpenSubKey(GraphisoftRegistryPath);
            if (graphisoftKey == null)
                return new List<string>();

            // ToList runs inside the using block, so the lazy SelectMany still reads from
            // graphisoftKey before it is disposed.
            using (graphisoftKey)
            return graphisoftKey.GetSubKeyNames()
                .Intersect(SupportedProducts, StringComparer.InvariantCultureIgnoreCase)
                .SelectMany(p =>
                {
                    var res = new List<string>();
                    using (var graphisoftSubKey = graphisoftKey.OpenSubKey(p))
                    {
                        var addOnFolderPathGetter = GetAddOnFolderPathImplFactory.Build(graphisoftSubKey);
                        foreach (var keyName in graphisoftSubKey.GetSubKeyNames())
                            if (addOnFolderPathGetter.GetHomeFolderPath(keyName).HasValue)
                                res.Add(keyName);
                    }
                    return res;
                })
                .ToList();
        }

        /// <summary>
        /// Only instances whose source add-on files exist are checked. With none, All returns true.
        /// </summary>
        public bool AllAddOnInstalledAndUpToDate()
        {
            return acInstances
                .Where((instance) => instance.AddOnExists)
                .All((instance) => CheckAddOnIsUpToDate(instance));
        }

        public bool AnyAddOnInstalled()
        {
            return acInstances.Any(i => i.IsAddOnInstalled);
        }

        /// <summary>
        /// Copies the files of every usable instance in one elevated command and shows the outcome
        /// in message boxes. Returns false on pre-check failure for all instances, on a cancelled
        /// elevation prompt, or when the command fails.
        /// </summary>
        public bool Register()
        {
            var addonErrors = string.Empty;
            var registeredAddOnNames = new List<string>();
            var copyCommands = new List<string>();

            // Invalid instances are skipped here and reported later in this method. Instances
            // without source files are skipped without any message.
            foreach (var inst in acInstances.Where(x => x.IsValid && x.AddOnFiles.Any()))
            {
                if (!inst.AddOnExists) // APX not found
                {
                    addonErrors += Language.GetLang("LANG_THE_ADD_ON_FOR_X_WAS_NOT_FOUND", inst.FullName);
                    addonErrors += Environment.NewLine;
                    continue;
                }

                // Each failed check adds a localized line to addonErrors and moves on to the next
                // instance, so one bad instance does not block the others.
                if (!Directory.Exists(inst.AddOnFolderPath)) // AddOn folder not found
                {
                    addonErrors += Language.GetLang("LANG_THE_ADD_ON_DIRECTORY_FOR_X_WAS_NOT_FOUND", inst.FullName);
                    addonErrors += Environment.NewLine;
                    continue;
                }

                if (!inst.NecessaryManagedLibraryExists)
                {
                    addonErrors += Language.GetLang("LANG_THE_GALTENIX_LIBRARIES_FOR_X_WAS_NOT_FOUND", inst.FullName);
                    addonErrors += Environment.NewLine;
                    continue;
                }

                if (!Directory.Exists(inst.ACFolderPath)) // ArchiCAD folder not found
                {
                    addonErrors += Language.GetLang("LANG_THE_DIRECTORY_OF_X_WAS_NOT_FOUND", inst.FullName);
                    addonErrors += Environment.NewLine;
                    continue;
                }

                // "echo f |" answers xcopy's question of whether the target is a file or a
                // directory, so each path is copied as a file. /y overwrites without asking.
                foreach (var af in inst.AddOnFiles)
                    copyCommands.Add(string.Format("echo f | xcopy /f /y \"{0}\" \"{1}\"",
                        af.FilePath, Path.Combine(inst.AddOnFolderPath, af.FileName)));

                foreach (var af in inst.NecessaryManagedLibraries)
                    copyCommands.Add(string.Format("echo f | xcopy /f /y \"{0}\" \"{1}\"",
                        af.FilePath, Path.Combine(inst.ACFolderPath, af.FileName)));

                registeredAddOnNames.Add(inst.FullName);
            }

            // The commands are joined with &&, so the first failing copy stops the rest and sets
            // cmd's exit code. DefaultIfEmpty keeps Aggregate from throwing on an empty list and
            // yields "", which skips starting a process.
            var registrationCommand = copyCommands
                .DefaultIfEmpty(string.Empty)
                .Aggregate((res, next) => res + " && " + next);

            // Stops only when no instance passed the checks and at least one error exists. With no
            // usable instances and no errors, the method continues and returns true.
            if ((registeredAddOnNames.Count == 0 && !string.IsNullOrEmpty(addonErrors)))
            {
                MessageBox.Show(Language.GetLang("LANG_ARCHICAD_ADDON_INSTALLATION_FAILED")
                    .ConcatWith("\n").ConcatWith(addonErrors), Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


            // Written even when there is nothing to copy.
            Registry.SetValue(GaltenixRegistryPath, GaltenixLibraryFolderRegKey, SourceFileInfo.SourceFolder);

            var success = true;
            if (!string.IsNullOrEmpty(registrationCommand))
            {
                // The runas verb asks for elevation through UAC and needs UseShellExecute set to
                // true. The hidden window style keeps the console out of sight.
                var startInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    UseShellExecute = true,
                    Verb = "runas",
                    ErrorDialog = true,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    Arguments = "/C " + registrationCommand
                };

                try
                {
                    using (var process = Process.Start(startInfo))
                    {
                        process.WaitForExit();
                        if (process.ExitCode != 0)
                        {
                            addonErrors = Language.GetLangWithPunctuation("LANG_INSTALLATION_FAILED_AND_EXITED_WITH_CODE_X", process.ExitCode);
                            success = false;
                        }
                    }
                }
                catch (Win32Exception exc)
                {
                    // Error 1223 (ERROR_CANCELLED) is raised when the user declines the elevation
                    // prompt. That case ends Register with a notice instead of an error.
                    if (exc.NativeErrorCode == 1223) // Cancelled
                    {
                        MessageBox.Show(Language.GetLang("LANG_ARCHICAD_ADDON_NOT_INSTALLED"),
                            Language.GetLang("LANG_INSTALLATION_CANCELLED_HEADER"), MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    addonErrors = exc.Message;
                    success = false;
                }
                catch (Exception exc)
                {
                    addonErrors = exc.ToString();
                    success = false;
                }
            }

            try
            {
                // Exception is non-null for every invalid instance, so ToBeReported can be read
                // directly.
                var unableToLoadAddOn = acInstances.Where(x => !x.IsValid && x.Exception.ToBeReported).ToList();
                if (unableToLoadAddOn.Any())
                {
                    // GetValue gives the default when the value is missing and null when the key
                    // is missing, and ?? covers the null case.
                    var reportedVersions = (string[])Registry.GetValue(GaltenixRegistryPath, ExceptionReportedRegKey, new string[0])
                                           ?? new string[0];
                    // For example, if the stored value is ["ArchiCAD 22 X"] and instances
                    // "ArchiCAD 22 X" and "ArchiCAD 23 X" are invalid, only the 23 entry is
                    // reported and added.
                    var newExceptions = unableToLoadAddOn.Where(x => !reportedVersions.Contains(x.FullName)).ToList();

                    if (newExceptions.Any())
                    {
                        // The names reported in this run are added to the stored value.
                        Registry.SetValue(GaltenixRegistryPath, ExceptionReportedRegKey, reportedVersions.Concat(newExceptions.Select(x => x.FullName)).ToArray());
                        // Thrown so that the catch below shows these problems. This skips the
                        // success and copy-error messages, but the returned value still reflects
                        // the copy result.
                        throw new GaltenixException(newExceptions
                            .Select(x => $"{x.FullName}: {x.Exception.Description}")
                            .Aggregate((sum, next) => sum + "\n\n" + next));
                    }
                }

                if (success && registeredAddOnNames.Any())
                {
                    // The delimiter changes after the first name, so names A and B produce " -
                    // A,\n - B.".
                    var delimiter = string.Empty;
                    var success_add_on_names = registeredAddOnNames
                        .Aggregate(string.Empty, (res, name) =>
                        {
                            var temp = $"{delimiter} - {name}";
                            delimiter = ",\n";
                            return res.ConcatWith(temp);
                        }).ConcatWith(".");

                    MessageBox.Show(Language.GetLang("LANG_ACHICAD_ADDON_INSTALLED_MESSAGE").ConcatWith("\n").ConcatWith(success_add_on_names),
                        "galteNix ArchiCAD Add-On", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // Can hold pre-check errors for some instances even when others were copied, or
                // the process failure text.
                if (!string.IsNullOrEmpty(addonErrors))
                {
                    MessageBox.Show(
                        Language.GetLang("LANG_ARCHICAD_ADDON_INSTALLATION_FAILED")
                        .ConcatWith("\n").ConcatWith(addonErrors),
                        Language.GetLang("LANG_ADDON_INSTALLATION_ERROR_HEADER"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (GaltenixException ex)
            {
                MessageBox.Show(
                    Language.GetLang("LANG_ARCHICAD_ADDON_INSTALLATION_FAILED")
                    .ConcatWith("\n").ConcatWith(ex.Message),
                    Language.GetLang("LANG_ADDON_INSTALLATION_ERROR_HEADER"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return success;
        }

        /// <summary>
        /// Deletes the installed copies of every valid instance's source files in one elevated
        /// command. It succeeds with no message when no instance is valid.
        /// </summary>
        public bool UnRegister()
        {
            var acInfos = acInstances.Where(x => x.IsValid).ToList();
            if (!acInfos.Any())
                return true;

            // Target paths come from the current source file lists, so an installed file with no
            // source counterpart is not deleted.
            var installedAddOnFiles = acInfos.SelectMany(inst => inst.AddOnFiles.Select(f => Path.Combine(inst.AddOnFolderPath, f.FileName))).ToList();
            installedAddOnFiles.AddRange(acInfos.SelectMany(inst => inst.NecessaryManagedLibraries.Select(f => Path.Combine(inst.ACFolderPath, f.FileName))));

            var delCommands = installedAddOnFiles.Select(path => $@"DEL /F ""{path}""").AsList();
            // Reached when valid instances exist but none has source files.
            if (delCommands.Empty())
            {
                MessageBox.Show(Language.GetLangWithPunctuation("LANG_UNABLE_TO_UNINSTALL_ARCHICAD_PLUGIN_BECAUSE_UNABLE_TO_READ_FILE_PATHS"));
                return false;
            }

            // DEL /F also removes read-only files. The && chain stops at the first command that
            // fails.
            var unregisterCommand = "/C " + delCommands.Aggregate((res, next) => res + " && " + next);

            var startInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                UseShellExecute = true,
                Verb = "runas",
                ErrorDialog = true,
                CreateNoWindow = true,
                WorkingDirectory = Environment.CurrentDirectory,
                WindowStyle = ProcessWindowStyle.Hidden,
                Arguments = unregisterCommand
            };

            var success = true;
            var addonErrors = string.Empty;
            try
            {
                using (var process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                    {
                        addonErrors = Language.GetLangWithPunctuation("LANG_UNABLE_TO_UNINSTALL_ARCHICAD_PLUGIN_AND_IT_EXITED_WITH_CODE_X", process.ExitCode);
                        success = false;
                    }
                }
            }
            catch (Win32Exception exc)
            {
                // Unlike in Register, a declined elevation prompt here is reported as a permission
                // error.
                if (exc.NativeErrorCode == 1223) // Cancelled
                {
                    MessageBox.Show(Language.GetLang("LANG_PERMISSION_EXCEPTION"), Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                addonErrors = exc.Message;
                success = false;
            }
            catch (Exception exc)
            {
                addonErrors = exc.ToString();
                success = false;
            }

            if (success)
            {
                var delimiter = string.Empty;
                // Lists every valid instance, whether or not its files were actually present.
                var success_add_on_names = acInfos.Aggregate(string.Empty, (res, name) =>
                {
                    var temp = $"{delimiter} - {name.FullName}";
                    delimiter = ",\n";
                    return res.ConcatWith(temp);
                }).ConcatWith(".");

                MessageBox.Show(Language.GetLang("LANG_ACHICAD_ADDON_UNINSTALLED_MESSAGE").ConcatWith("\n").ConcatWith(success_add_on_names),
                    Language.GetLang("LANG_UNINSTALLATION_COMPLETED"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(addonErrors, Language.GetLang("LANG_ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return success;
        }

        /// <summary>
        /// Compares the installed add-on files, not the managed libraries, byte by byte with the
        /// source hashes. Both hashes come from the same MD5 hasher, so they have the same length.
        /// </summary>
        bool CheckAddOnIsUpToDate(ArchiCadInstanceInfo instanceInfo)
        {
            if (!instanceInfo.IsAddOnInstalled)
                return false;

            if (!instanceInfo.IsValid)
                return false;

            try
            {
                foreach (var file in instanceInfo.AddOnFiles)
                {
                    var installedFileHash = hashAlgorithm.ComputeHash(File.ReadAllBytes(Path.Combine(instanceInfo.AddOnFolderPath, file.FileName)));
                    for (var i = 0; i < file.HashCode.Length; i++)
                        if (installedFileHash[i] != file.HashCode[i])
                            return false;
                }
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attaching one of these to an instance marks it invalid. ToBeReported decides whether
        /// Register shows it, and Description gives the text that Register shows.
        /// </summary>
        public abstract class AddOnRegistrationException
        {
            public abstract bool ToBeReported { get; }
            public abstract string Description { get; }
        }

        /// <summary>
        /// Created by the constructor when a home folder was found but its add-on folder could not
        /// be resolved. It is always reported.
        /// </summary>
        class AddOnFolderNotFound : AddOnRegistrationException
        {
            private readonly string homeFolder;
            private readonly string exception;

            public AddOnFolderNotFound(string homeFolder, string exception)
            {
                this.homeFolder = homeFolder;
                this.exception = exception;
            }

            public override bool ToBeReported
            {
                get { return true; }
            }

            public override string Description
            {
                get
                {
                    // Builds a message from the given key and the home folder, then a blank line,
                    // then the original error message.
                    return new ParagraphBuilder()
                        .Append("LANG_THE_ADD_ON_FOLDER_WAS_NOT_FOUND_IN_THE_ARCHICAD_HOME_DIRECTORY_X_BECAUSE_THERE_COULD_BE_A_POSSIBLE_CORRUPT_OR_MISSING_ARCHICAD_INSTALLATION", homeFolder)
                        .AppendNewLine().AppendNewLine()
                        .AppendText(exception)
                        .ToString();
                }
            }
        }
    }
}
