using System;
using System.Linq;
using ArchicadPluginInstaller.Configuration;
using Languages;
using Ninject;

namespace ArchicadPluginInstaller
{
	/// <summary>
	/// ArchicadPluginInstaller.exe -i installs the add-on into every supported Archicad
	/// installation, -u removes it (the start-menu shortcuts and the client's ArchicadPluginService
	/// start it so, elevated). Exit code 0 on success.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			var install = args.Contains("-i");
			var uninstall = args.Contains("-u");
			if (install == uninstall)
			{
				Console.Error.WriteLine("Usage: ArchicadPluginInstaller.exe -i | -u");
				return 2;
			}

			using (var kernel = new StandardKernel(new ArchicadPluginModule()))
			{
				var installer = kernel.Get<IInstaller>();
				var logger = kernel.Get<IFileLoggerService>();

				if (!installer.EnsureArchiCADNotRunning())
				{
					return 1;
				}

				var result = install ? installer.Install() : installer.Uninstall();
				logger.Log($"{(install ? "Install" : "Uninstall")}: handled {string.Join(", ", result.HandledInstances)}; errors: {string.Join(" | ", result.Errors)}");
				ShowResult(install, result, logger.LogFilePath);
				return result.Success ? 0 : 1;
			}
		}

		private static void ShowResult(bool install, InstallationResult result, string logFilePath)
		{
			var names = string.Join("," + Environment.NewLine, result.HandledInstances.Select(name => " - " + name));
			if (result.Success)
			{
				var message = install ? "LANG_ACHICAD_ADDON_INSTALLED_MESSAGE" : "LANG_ACHICAD_ADDON_UNINSTALLED_MESSAGE";
				System.Windows.Forms.MessageBox.Show(Language.GetLang(message) + Environment.NewLine + names + ".",
					"galteNix ArchiCAD Add-On", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}

			var header = install ? "LANG_ARCHICAD_ADDON_INSTALLATION_FAILED" : "LANG_UNABLE_TO_UNINSTALL_ARCHICAD_PLUGIN";
			System.Windows.Forms.MessageBox.Show(Language.GetLang(header) + Environment.NewLine + string.Join(Environment.NewLine, result.Errors) + Environment.NewLine + logFilePath,
				Language.GetLang("LANG_ERROR"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
	}
}
