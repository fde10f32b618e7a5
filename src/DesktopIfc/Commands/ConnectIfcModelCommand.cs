using System.Collections.Generic;
using Desktop.Common.Commands;
using Desktop.Ifc.Dialogs;
using Frontend.Infrastructure.Notification;
using Frontend.Infrastructure.Preferences;
using Frontend.Integration.ConnectionStatus;
using Integration.Ifc;
using Languages;
using Npgsql;

namespace Desktop.Ifc.Commands
{
	/// <summary>
	/// Connects the IFC model the user names (the database of its store and the model's name, both
	/// remembered in the user's project preferences) as the external data source, which the registry
	/// then reports as connected. The IFC viewer is told the viewer model's statuses: checking,
	/// generating, then valid with the IFC file the model was loaded from (stubs/IfcLoader keeps it
	/// with the model in ifc_model), or invalid, without a connection, when the database holds no
	/// model of that name.
	/// </summary>
	public class ConnectIfcModelCommand : DesktopCommand
	{
		public const string DatabasePreference = "ifc-model-database";
		public const string ModelNamePreference = "ifc-model-name";

		private readonly IfcEngineDataSource dataSource;
		private readonly IFrontendExternalDataSourceRegistry dataSourceRegistry;
		private readonly IConnectIfcModelDialog dialog;
		private readonly IUserPreferenceService preferences;
		private readonly IMessenger messenger;

		public ConnectIfcModelCommand(Mediator scope, IfcEngineDataSource dataSource, IFrontendExternalDataSourceRegistry dataSourceRegistry,
			IConnectIfcModelDialog dialog, IUserPreferenceService preferences, IMessenger messenger)
			: base(scope)
		{
			this.dataSource = dataSource;
			this.dataSourceRegistry = dataSourceRegistry;
			this.dialog = dialog;
			this.preferences = preferences;
			this.messenger = messenger;
			RefreshCanExecuteWhen(dataSourceRegistry.ConnectionChanged);
		}

		public override string Title => Language.GetLang("LANG_CONNECT_TO_IFC");

		protected override IEnumerable<IStaticPermissionCheck> GetMinimumPermissions() => EmptyPermissionChecks;

		/// <summary>Only one external data source is connected at a time.</summary>
		protected override bool CanExecuteCore(object parameter) => !dataSourceRegistry.IsConnected;

		protected override void ExecuteCore(object parameter)
		{
			var model = new ConnectIfcModelViewModel
			{
				Database = preferences.GetPreference(DatabasePreference, string.Empty),
				ModelName = preferences.GetPreference(ModelNamePreference, string.Empty)
			};
			if (!dialog.Ask(model))
				return;

			preferences.SetUserProjectPreferenceValue(DatabasePreference, model.Database);
			preferences.SetUserProjectPreferenceValue(ModelNamePreference, model.ModelName);
			Publish(ViewerModelFileGenerationStatus.Checking, null);
			var modelFile = ModelFile(model.Database, model.ModelName);
			if (modelFile == null)
			{
				Publish(ViewerModelFileGenerationStatus.Invalid, null);
				return;
			}

			dataSource.Connect(model.Database, model.ModelName);
			Publish(ViewerModelFileGenerationStatus.Generating, null);
			Publish(ViewerModelFileGenerationStatus.Valid, modelFile);
		}

		private void Publish(ViewerModelFileGenerationStatus status, string path)
		{
			messenger.PublishSynchronously(ViewerModelFileGeneration.Create(status, path));
		}

		/// <summary>The IFC file the model was loaded from; null when the database holds no model of that name.</summary>
		private static string ModelFile(string database, string modelName)
		{
			using (var connection = new NpgsqlConnection(database))
			using (var command = new NpgsqlCommand("SELECT source_file FROM ifc_model WHERE name = @name", connection))
			{
				connection.Open();
				command.Parameters.AddWithValue("name", modelName ?? string.Empty);
				return command.ExecuteScalar() as string;
			}
		}
	}
}
