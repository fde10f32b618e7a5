/*
 * Finds the add-on folder of a named ArchiCAD instance, and its home folder. The registry readers,
 * path joining and directory test are passed in as delegates, and the factory at the end connects
 * them to one product registry key, Path.Combine and Directory.Exists. The lookup first tries a
 * folder path stored in the registry. It then tries folder names joined onto the home folder,
 * using either the name for the instance's locale or every known name. When nothing is found, it
 * returns an error that lists the searched paths or reports a missing home folder.
 */
using System.IO;
using System.Linq;
using Frontend.Infrastructure.Commands;
using Infrastructure;
using Infrastructure.Extensions;
using Integration.Concepts.Syntax;
using Infrastructure.Syntax;
using Languages;
using Microsoft.Win32;
using Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts.localization;

namespace Torvoza.Galtenix.AddOns.ArchiCAD.installer_parts
{
    public delegate bool DirectoryExists(string path);

    public delegate Maybe<string> GetHomeFolderPathFromRegistry(string acInstanceName);

    public delegate Maybe<string> GetAddOnFolderPathFromRegistry(string acInstanceName);

    public delegate Maybe<Locale> GetLocalization(string acInstanceName);

    public delegate string PathCombine(string home, string childFolder);

    public class GetAddOnFolderPathImpl : ICanGetAddOnFolderPath
    {
        private readonly ICanResolveAddOnFolderName resolver;
        private readonly GetAddOnFolderPathFromRegistry getAddOnFolderFromRegistry;
        private readonly GetHomeFolderPathFromRegistry getHomeFolderFromRegistry;
        private readonly GetLocalization getLocalization;
        private readonly PathCombine pathCombine;
        private readonly DirectoryExists directoryExists;

        public GetAddOnFolderPathImpl(ICanResolveAddOnFolderName resolver,
            GetAddOnFolderPathFromRegistry getAddOnFolderFromRegistry,
            GetHomeFolderPathFromRegistry getHomeFolderFromRegistry,
            GetLocalization getLocalization,
            PathCombine pathCombine, DirectoryExists directoryExists)
        {
            this.getAddOnFolderFromRegistry = getAddOnFolderFromRegistry;
            this.getHomeFolderFromRegistry = getHomeFolderFromRegistry;
            this.directoryExists = directoryExists;
            this.getLocalization = getLocalization;
            this.resolver = resolver;
            this.pathCombine = pathCombine;
        }

        public Maybe<string> GetHomeFolderPath(string acInstanceName)
        {
            return getHomeFolderFromRegistry(acInstanceName);
        }

        /// <summary>
        /// The result is OK only when it names a directory that exists at lookup time; every other
        /// outcome is an Error carrying a readable message.
        /// </summary>
        public Result<string> GetAddOnFolderPath(string acInstanceName)
        {
            string errorMessage;

            Maybe<string> acAddOnFolder = getAddOnFolderFromRegistry(acInstanceName);

            // A registry path is accepted only if that directory exists; otherwise the search
            // falls back to the home folder rather than failing.
            if (acAddOnFolder.HasValue && DirectoryExists(acAddOnFolder.Value))
            {
                return Result.OK(acAddOnFolder.Value);
            }

            // With no home folder there are no candidates to build, so the else branch reports
            // only the instance name and a not-found message.
            Maybe<string> acHomeFolderMaybe = getHomeFolderFromRegistry(acInstanceName);

            if (acHomeFolderMaybe.HasValue)
            {
                string acHomeFolder = acHomeFolderMaybe.Value;

                Maybe<Locale> localeMaybe = getLocalization(acInstanceName);
                // A known locale narrows the candidates to its single folder name; an unknown or
                // unreadable locale widens them to every distinct name the resolver holds.
                ReadOnlyList<string> possibleAddOnFolderNames = localeMaybe.HasValue
                    ? ReadOnlyList.AsReadOnly(Enumerable.Repeat(resolver.GetNameFor(localeMaybe.Value), 1))
                    : ReadOnlyList.AsReadOnly(resolver.AllPossibleNames);

                // Candidates are tested in list order and the first existing directory wins, for
                // example home "C:\AC" with candidates "A" then "B" returns "C:\AC\B" only if
                // "C:\AC\A" is missing. FirstOrDefault yields null when none exist, which the
                // check below treats as not found.
                string possibleAcHomeFolder = possibleAddOnFolderNames.Select((addOnFolder) => PathCombine(acHomeFolder, addOnFolder)).FirstOrDefault((x) => DirectoryExists(x));
                if (!string.IsNullOrWhiteSpace(possibleAcHomeFolder))
                {
                    return Result.OK(possibleAcHomeFolder);
                }

                // The locale's enum name is used when it is known; otherwise a localized "unknown"
                // text, lower-cased and wrapped in angle brackets, is used.
                string localeName = localeMaybe
                    .Take(locale => locale.ToString())
                    .Else(() => $"<{Language.GetLang("LANG_UNKNOWN").CultureToLower()}>");

                // The message repeats every candidate path on its own line, so it shows exactly
                // where the search looked.
                errorMessage = $"\'{Language.GetLang("LANG_SEARCHED_LOCATIONS_FOR_LOCALE_X", localeName)}\':" +
                                $"\n {string.Join("\n", possibleAddOnFolderNames.Select((f) => PathCombine(acHomeFolder, f)))} ";
            }
            else
            {
                errorMessage = new ParagraphBuilder()
                    .AppendText(acInstanceName + ":")
                    .Append("LANG_THE_HOME_DIRECTORY_WAS_NOT_FOUND")
                    .ToString();
            }

            return Result<string>.Error(errorMessage);
        }

        /// <summary>
        /// These wrappers let the lookup call the injected delegates by the same names as the
        /// delegate types.
        /// </summary>
        private string PathCombine(string home, string childFolder)
        {
            return pathCombine(home, childFolder);
        }

        private bool DirectoryExists(string path)
        {
            return directoryExists(path);
        }
    }

    public static class GetAddOnFolderPathImplFactory
    {

        /// <summary>
        /// All three registry readers share the same productKey, so every lookup is made under that
        /// one key.
        /// </summary>
        public static ICanGetAddOnFolderPath Build(RegistryKey productKey)
        {
            AddOnFolderNamesRegister resolver = AddOnFolderNamesRegister.Instance;

            GetAddOnFolderPathFromRegistry getAddOnFolderFromRegistry = new registry.GetAddOnFolderPathFromRegistryImpl(productKey).GetAddOnFolderPath;

            GetHomeFolderPathFromRegistry getHomeFolderFromRegistry = new registry.GetHomeFolderPathFromRegistryImpl(productKey).GetHomeFolderPath;

            GetLocalization getLocalization = new registry.GetLocaleFromRegistryImpl(productKey).GetLocale;

            PathCombine pathCombine = (home, childFolder) => Path.Combine(home, childFolder);
            DirectoryExists directoryExists = (path) => Directory.Exists(path);

            return new GetAddOnFolderPathImpl(resolver, getAddOnFolderFromRegistry, getHomeFolderFromRegistry, getLocalization, pathCombine, directoryExists);
        }
    }
}
