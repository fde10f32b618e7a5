using Domain;
using Frontend.Integration.ConnectionStatus;
using Frontend.Infrastructure.Notification;
using Integration.Ifc;
using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Common.Commands.StaticRules;
using Languages;

namespace Desktop.Ifc.Commands
{
	public class OpenImportSystemsCommand : DesktopCommand
	{
		readonly IUserPermission userPermission;
		private readonly IMidafenImportViewModelWrapper dialogWrapper;
		private readonly IFrontendExternalDataSourceRegistry externalDataSourceRegistry;

		public OpenImportSystemsCommand(Mediator mediator,
			IUserPermission userPermission,
			IMidafenImportViewModelWrapper dialogWrapper,
			IFrontendExternalDataSourceRegistry externalDataSourceRegistry) : base(mediator)
		{
			this.userPermission = userPermission;
			this.dialogWrapper = dialogWrapper;
			this.externalDataSourceRegistry = externalDataSourceRegistry;

			// With no registry the command never subscribes to connection changes and stays
			// disabled, since CanExecuteCore also checks for null.
			if (externalDataSourceRegistry != null)
				RefreshCanExecuteWhen(this.externalDataSourceRegistry.ConnectionChanged);
		}

		public override string Title => Language.GetLang("LANG_IMPORT_IFC");

		/// <summary>
		/// Override the CanExecuteCore method inherited from the RelayCommand base class.
		/// </summary>
		/// <param name="parameter">The parameter passed to the ICommand</param>
		/// <returns>True if the command can be executed, False if the command should be disabled/not clickable</returns>
		protected override bool CanExecuteCore(object parameter)
		{
			// Only connection state is checked here; the write and equipment rights come from
			// GetMinimumPermissions.
			return externalDataSourceRegistry != null && externalDataSourceRegistry.IsConnected;
		}

		/// <summary>
		/// Override the ExecuteCore method inherited from the RelayCommand base class
		/// </summary>
		/// <param name="parameter">The parameter passed to the ICommand</param>
		protected override void ExecuteCore(object parameter)
		{
			// Opens the dialog modally.
			dialogWrapper.ShowAsDialog();
		}

		/// <summary>
		/// Override this method to specify specific system stakeholder rules for a certain action.
		/// </summary>
		/// <returns>A list of StaticRule's containing (user)permission checks and targetobject checks</returns>
		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions()
		{
			// Both checks are listed, so the user needs write system rights and at least limited
			// equipment rights to run the command.
			return new List<IStaticPermissionCheck>()
			{
				new HasAtLeastWriteSystemPermission(userPermission),
				new HasAtLeastLimitedEquipmentPermission(userPermission)
			};
		}
	}
}
