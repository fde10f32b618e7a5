using System;
using System.Collections.Generic;
using System.IO;
using Velopack.Windows;

namespace Galtenix.Client
{
    /// <summary>
    /// Creates and deletes the client's own Windows shortcuts (.lnk), e.g. the Start-menu entries
    /// that start the ArchiCAD add-in installer. A shortcut is named by its file name in each
    /// location.
    /// </summary>
    public static class ShortcutCreator
    {
        public static void CreateShortcut(string name, string target, IEnumerable<string> arguments, IEnumerable<ShortcutLocation> locations, string workingDirectory, bool replaceExisting, string appUserModelId)
        {
            foreach (var location in locations)
            {
                var path = LinkPath(location, name);
                if (File.Exists(path) && !replaceExisting)
                {
                    continue;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using var link = new ShellLink
                {
                    Target = target,
                    Arguments = string.Join(" ", arguments),
                    WorkingDirectory = workingDirectory,
                    Description = name,
                };
                link.SetAppUserModelId(appUserModelId);
                link.Save(path);
            }
        }

        public static void DeleteShortcut(string name, IEnumerable<ShortcutLocation> locations)
        {
            foreach (var location in locations)
            {
                var path = LinkPath(location, name);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        private static string LinkPath(ShortcutLocation location, string name)
        {
            var folder = location switch
            {
                ShortcutLocation.StartMenu => Environment.GetFolderPath(Environment.SpecialFolder.Programs),
                ShortcutLocation.StartMenuRoot => Environment.GetFolderPath(Environment.SpecialFolder.StartMenu),
                ShortcutLocation.Desktop => Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                ShortcutLocation.Startup => Environment.GetFolderPath(Environment.SpecialFolder.Startup),
                ShortcutLocation.AppRoot => AppContext.BaseDirectory,
                _ => throw new ArgumentOutOfRangeException(nameof(location), location, null),
            };
            return Path.Combine(folder, name + ".lnk");
        }
    }
}
