namespace Desktop.Ifc.AttributeConfigurations
{
   using System;
   using System.Threading;
   using System.Threading.Tasks;
   using System.Windows.Input;

   using Frontend.Infrastructure.Commands;
   using Frontend.Infrastructure.Notification;

   using Integration.Ifc.Configuration;

   using Languages = Languages;

   /// <summary>
   /// The edit ifc configuration view model.
   /// </summary>
   public class EditIfcConfigurationViewModel
   {
      /// <summary>
      /// The configuration type.
      /// </summary>
      private readonly IfcConfigurationType configurationType;

      /// <summary>
      /// The open configuration dialog.
      /// </summary>
      private readonly Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog;

      /// <summary>
      /// Initializes a new instance of the <see cref="EditIfcConfigurationViewModel"/> class.
      /// </summary>
      /// <param name="configurationType">
      /// The configuration type.
      /// </param>
      /// <param name="openConfigurationDialog">
      /// The open configuration dialog.
      /// </param>
      public EditIfcConfigurationViewModel(IfcConfigurationType configurationType, Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog)
      {
         this.configurationType = configurationType;
         this.openConfigurationDialog = openConfigurationDialog;
         // The header is read once at construction. A language change shows up only on items built
         // after it.
         this.Header = Languages.Language.GetLang("LANG_EDIT_CONFIGURATIONS");

         // The event is created here and not left null, so providers can attach with += as soon as
         // the item exists.
         this.ConfigurationsChanged = new AsyncWeakEvent<IfcConfigurationType>();
         // The command only opens the dialog. Whether the item is shown at all is decided by the
         // menu providers, which add it for administrators only.
         this.Command = new AsyncDelegateCommand(this.OnOpenDialogAsync);
      }

      /// <summary>
      /// Gets a value indicating whether enabled.
      /// </summary>
      public bool Enabled => true;

      /// <summary>
      /// Gets or sets a value indicating whether is checked.
      /// </summary>
      public bool IsChecked { get; set; }

      /// <summary>
      /// Gets a value indicating whether is separator.
      /// </summary>
      public bool IsSeparator => false;

      /// <summary>
      /// Gets the header.
      /// </summary>
      public string Header { get; }

      /// <summary>
      /// Gets the command.
      /// </summary>
      public ICommand Command { get; }

      /// <summary>
      /// Gets or sets the configurations changed.
      /// </summary>
      public AsyncWeakEvent<IfcConfigurationType> ConfigurationsChanged { get; set; }

      /// <summary>
      /// The on open dialog async.
      /// </summary>
      /// <param name="cancellationToken">
      /// The cancellation token.
      /// </param>
      /// <returns>
      /// The <see cref="Task"/>.
      /// </returns>
      private Task OnOpenDialogAsync(CancellationToken cancellationToken)
      {
         // The dialog call is synchronous, so listeners are only notified after the dialog has
         // closed. They are notified on every close, whether or not anything was edited.
         this.openConfigurationDialog.Value.OpenIfcConfiguration(this.configurationType);
         // The configuration type travels with the event so that each provider can ignore edits
         // meant for another kind of set.
         return this.ConfigurationsChanged.FireAsync(this.configurationType, cancellationToken);
      }
   }
}
