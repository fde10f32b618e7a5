/*
 * Decides at client startup whether to offer the add-in installation and, if the user agrees,
 * starts ArchicadPluginInstaller.exe with -i. Install works through a chain of early returns: two
 * skip preferences, administrator privilege, an up-to-date check and an empty list of target
 * instances. It then asks with a Yes/No task dialog that lists the target instances. The dialog
 * has a remember checkbox whose answer is written back to one of the skip preferences.
 */
#nullable enable
using ArchicadPluginInstaller;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Preferences;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Infrastructure.Extensions;
using Languages;
using System;
using System.Linq;

namespace Galtenix.Client
{
	internal sealed class ArchicadPluginService
	{
		/// <summary>
		/// There are two skip keys. The first is only read here, while the second is also written
		/// from the dialog's remember checkbox.
		/// </summary>
		private const string SkipPluginInstallationPreferenceKey = "addon-skip-installation";
		private const string SkipArchicadPluginInstallationPreferenceKey = "archicad-addon-skip-installation";

		private readonly IInstaller installer;
		private readonly IIdentity identity;
		private readonly IUserPreferenceService userPreferenceService;
		private readonly ITaskDialogService taskDialogService;
		private readonly IShellProcessRunner processRunner;

		public ArchicadPluginService(IInstaller installer, IIdentity identity, IUserPreferenceService userPreferenceService, ITaskDialogService taskDialogService, IShellProcessRunner processRunner)
		{
			this.installer = installer;
			this.identity = identity;
			this.userPreferenceService = userPreferenceService;
			this.taskDialogService = taskDialogService;
			this.processRunner = processRunner;
		}

		public void Install()
		{
			// Any check that returns ends the method before a dialog is shown or anything is
			// installed.
			if (userPreferenceService.GetPreference(SkipPluginInstallationPreferenceKey, false))
			{
				return;
			}

			if (!identity.CanClaimAdministratorPrivilege())
			{
				return;
			}

			if (installer.AllAddOnInstalledAndUpToDate())
			{
				return;
			}

			if (userPreferenceService.GetPreference(SkipArchicadPluginInstallationPreferenceKey, false))
			{
				return;
			}

			var instancesForInstallation = installer.GetInstanceNamesForInstallation();
			if (instancesForInstallation.Empty())
			{
				return;
			}

			var options = new TaskDialogOptions
			{
				MainIcon = Ookii.Dialogs.Wpf.TaskDialogIcon.Information,
				Title = Language.GetLang(nameof(LangKeys.LANG_INSTALL_ARCHICAD_PLUGIN)),
				MainInstruction = Language.GetLang(nameof(LangKeys.LANG_ACHICAD_ADDON_NOT_INSTALLED)),
				Content = Language.GetLang(nameof(LangKeys.LANG_INSTALL_ARCHICAD_QUESTION)),
				VerificationText = Language.GetLang(nameof(LangKeys.LANG_REMEMBER_CHOICE)),
				CommonButtons = TaskDialogCommonButtons.YesNo
			};
			// For example, instances A and B give the question text, a new line, "* A", a new
			// line, and "* B".
			options.Content += Environment.NewLine;
			options.Content += string.Join(Environment.NewLine, instancesForInstallation.Select(name => "* " + name));

			var inputParameters = taskDialogService.ShowTaskDialog(options);
			var userWantsToSetupPlugin = inputParameters.ButtonType == TaskDialogCommonButtons.Yes;
			if (inputParameters.IsVerificationChecked)
			{
				// The choice is written only when remember is ticked: 1 for No and 0 for Yes,
				// under the same key that is read above.
				userPreferenceService.SetUserPreferenceValue(SkipArchicadPluginInstallationPreferenceKey, !userWantsToSetupPlugin ? 1 : 0);
			}

			if (!userWantsToSetupPlugin)
			{
				return;
			}

			// With no add-on installed, && skips the EnsureArchiCADNotRunning call and
			// installation goes ahead. Otherwise a false from that call ends the method.
			var anyArchicadConnectionIsOpened = installer.AnyAddOnInstalled() && !installer.EnsureArchiCADNotRunning();
			if (anyArchicadConnectionIsOpened)
			{
				return;
			}

			// The installer is started by file name with -i, and its out result is discarded.
			processRunner.RunProgram(
				"ArchicadPluginInstaller.exe",
				"-i",
				out _);
		}
	}
}
