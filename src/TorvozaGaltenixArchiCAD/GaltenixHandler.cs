using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AddIns.UI.Panel;
using Desktop.Common;
using Desktop.Common.Events;
using Desktop.Common.Wcf;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.DotNet;
using Frontend.Infrastructure.FrameworkConfiguration;
using Frontend.Integration.AttributeConfiguration;
using Frontend.WPF.Dialogs;
using Galtenix.Client.Configuration;
using Galtenix.Client.GlobalEvents;
using Galtenix.Client.Warmup;
using Integration.Concepts;
using Languages;
using Ninject;
using Ninject.Syntax;
using Torvoza.Galtenix.ArchiCAD.Configuration;
using static Frontend.Infrastructure.Notification.Messenger;
using ConfigurationWrapper = Integration.Concepts.Configurations.AttributeConfiguration;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The add-in's managed side as ArchiCAD's bridge (011 Module1) calls it: when ArchiCAD loads the
	/// add-in the bridge hands over its model calls (RegisterBridgeInContainer), then it forwards the
	/// native add-on's commands to the handler the container gives out.
	/// </summary>
	public sealed class GaltenixHandler {
		/// <summary>The model calls the bridge answers for the add-in.</summary>
		private static readonly Type[] BridgeServices = {
			typeof(IArchiCADContextProxy), typeof(ICanSelectZones), typeof(ICanGetObjectsInRoom), typeof(ICanSelectObjectsInModel),
			typeof(IModelMethodsProvider<AcZoneItem>), typeof(ICanReadElementParameterValues), typeof(ICanGetSelectedZones), typeof(ICanGetObjects)
		};

		/// <summary>The client's listener of dialog requests, which opens the room dialog ArchiCAD asks for.</summary>
		private static DialogEventListener dialogEventListener;

		private readonly IArchiCADContextProxy context;
		private readonly IRoomConfigProvider roomConfigProvider;
		private readonly IArticleConfigProvider articleConfigProvider;
		private readonly ICanGetObjectsInRoom getObjectsInRoomMethod;
		private readonly ICanSelectObjectsInModel selectObjectsMethod;
		private readonly IModelMethodsProvider<AcZoneItem> zonesProvider;
		private readonly ICanReadElementParameterValues parametersReader;
		private readonly ICanSelectZones selectZonesMethod;
		private readonly ArchicadLoginProvider loginProvider;
		private readonly ICanGetSelectedZones selectedZonesReader;
		private readonly ICanGetObjects objectsReader;
		private readonly Func<RoomAttributeConfigurationBuilder> roomConfigurations;
		private readonly Func<ObjectAttributeConfigurationBuilder> objectConfigurations;
		private readonly Lazy<IAttributeConfigurationEditViewModelFactory> configurationEditorViewModelFactory;

		private ServiceHost ipcServiceHost;

		private UserControl propertyPanel;

		public GaltenixHandler(IArchiCADContextProxy context, IRoomConfigProvider roomConfigProvider, IArticleConfigProvider articleConfigProvider,
			ICanGetObjectsInRoom getObjectsInRoomMethod, ICanSelectObjectsInModel selectObjectsMethod, IModelMethodsProvider<AcZoneItem> zonesProvider,
			ICanReadElementParameterValues parametersReader, ICanSelectZones selectZonesMethod, ArchicadLoginProvider loginProvider,
			ICanGetSelectedZones selectedZonesReader, ICanGetObjects objectsReader, Func<RoomAttributeConfigurationBuilder> roomConfigurations,
			Func<ObjectAttributeConfigurationBuilder> objectConfigurations, Lazy<IAttributeConfigurationEditViewModelFactory> configurationEditorViewModelFactory) {
			this.context = context;
			this.roomConfigProvider = roomConfigProvider;
			this.articleConfigProvider = articleConfigProvider;
			this.getObjectsInRoomMethod = getObjectsInRoomMethod;
			this.selectObjectsMethod = selectObjectsMethod;
			this.zonesProvider = zonesProvider;
			this.parametersReader = parametersReader;
			this.selectZonesMethod = selectZonesMethod;
			this.loginProvider = loginProvider;
			this.selectedZonesReader = selectedZonesReader;
			this.objectsReader = objectsReader;
			this.roomConfigurations = roomConfigurations;
			this.objectConfigurations = objectConfigurations;
			this.configurationEditorViewModelFactory = configurationEditorViewModelFactory;
		}

		/// <summary>
		/// Called last when ArchiCAD loads the add-in, after ArchicadConfiguration is set: the
		/// bridge's model calls go into the container (made as the client makes its own: ArchiCAD
		/// starts no client) and the add-in's application, owned by ArchiCAD's main window, becomes
		/// the running host application.
		/// </summary>
		public static void RegisterBridgeInContainer(object bridge) {
			Configure.DiscoverAndConfigure<ContainerCreator>(builder => builder.Include(DesktopClientConfiguration.NamesOfAssembliesToReflect));
			GaltenixClient.InitializeGaltenixClient(new GaltenixArchiCadApplication(ArchicadConfiguration.CurrentAcWindowHandle));
			RegisterBridgeIn(Container.NinjectInstance, bridge);
		}

		/// <summary>
		/// The bridge's model calls go into the add-in's container, and the client's dialog listener
		/// starts as the client starts it: the field keeps it (and so its handlers) alive.
		/// </summary>
		internal static void RegisterBridgeIn(IKernel container, object bridge) {
			BindBridge(container, bridge);
			dialogEventListener = container.Get<DialogEventListener>();
		}

		internal static void BindBridge(IBindingRoot container, object bridge) {
			foreach (var service in BridgeServices.Where(service => service.IsInstanceOfType(bridge))) {
				container.Rebind(service).ToConstant(bridge);
			}

			container.Rebind<IRoomConfigProvider>().ToMethod(context => new AcCurrentConfigProvider(() => context.Kernel.Get<RoomAttributeConfigurationBuilder>()));
			container.Rebind<IArticleConfigProvider>().ToMethod(context => new AcCurrentConfigProvider(() => context.Kernel.Get<ObjectAttributeConfigurationBuilder>()));
			container.Rebind<IApplicationExitProcedure>().To<ArchicadExitProcedure>();
			container.Rebind<ArchicadLoginProvider>().ToSelf().InSingletonScope();
			container.Rebind<Frontend.Integration.Sync.ILoginProvider>().ToMethod(context => context.Kernel.Get<ArchicadLoginProvider>());
			// The bridge asks for the handler at each call; the selection service and the panel it
			// started and made are the one handler's.
			container.Rebind<GaltenixHandler>().ToSelf().InSingletonScope();
		}

		public bool IsLoggedIn() => loginProvider.IsLoggedIn;

		public void Logout() => loginProvider.Logout();

		/// <summary>
		/// The add-in's panel in ArchiCAD's property palette: the login panel (028 LoginView) while
		/// the add-in is logged out; what it shows once logged in stands in no file.
		/// </summary>
		public UserControl CreatePropertyPanel() {
			var loginView = new LoginView { DataContext = new LoginViewModel(loginProvider) };
			void ShowLogin(bool isLoggedIn) => loginView.Visibility = isLoggedIn ? Visibility.Collapsed : Visibility.Visible;
			ShowLogin(loginProvider.IsLoggedIn);
			loginProvider.LoginChanged += (sender, e) => ShowLogin(e.IsLoggedIn);
			propertyPanel = new UserControl { Content = loginView };
			return propertyPanel;
		}

		public void SetPropertyPanelVisibility(bool visible) {
			if (propertyPanel != null) {
				propertyPanel.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// ArchiCAD hands the palette's keys to the add-in: a special key (Enter, Tab, the arrows, ...)
		/// goes to the panel's focused element as its press and release, another key as the text it
		/// types. False when nothing in the panel has the focus.
		/// </summary>
		public bool PassKeyPressedEventToWPFUserControl(char key, bool isSpecial, Key specialKey) {
			if (propertyPanel == null || !propertyPanel.IsKeyboardFocusWithin) {
				return false;
			}

			if (!isSpecial) {
				return TextCompositionManager.StartComposition(new TextComposition(InputManager.Current, Keyboard.FocusedElement, key.ToString()));
			}

			foreach (var routedEvent in new[] { Keyboard.KeyDownEvent, Keyboard.KeyUpEvent }) {
				Keyboard.FocusedElement.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(propertyPanel), 0, specialKey) { RoutedEvent = routedEvent });
			}

			return true;
		}

		/// <summary>
		/// Opens the room data sheet (the room dialog) of the room the selected zone is linked to,
		/// through the request the client's dialog listener answers; false with the message when it fails.
		/// </summary>
		public bool TryOpenRDSForSelectedZone(int roomId, ref string errMsg) => DotNetDispatcher.ExecuteSafely(
			() => GlobalMessenger.Publish(new RequestRoomDialogById<Domain.Room>(roomId, null, RoomDialogTabType.GeneralInformation, 0, null)), out errMsg);

		/// <summary>
		/// Opens the editor of the room (zone) configurations as the sync options do; the one selected
		/// when it closes is the one in use. Without selected zones the editor warns that zone
		/// properties are not listed.
		/// </summary>
		public bool OpenAttributeConfiguration(ref string errMsg) => DotNetDispatcher.ExecuteSafely(() => OpenConfigurationEditor(roomConfigurations(), "Room <-> Zone configuration",
			selectedZonesReader.GetSelectedZones().Any() ? null : Language.GetLang("LANG_WARNING_ZONE_PROPERTIES_NOT_SHOWN")), out errMsg);

		/// <summary>
		/// Opens the editor of the article (object) configurations, as for rooms. As in the sync
		/// options' command, the objects looked for are the selected ones (by the key of the
		/// configuration in use), not the one ArchiCAD names.
		/// </summary>
		public bool OpenObjectConfiguration(string objectGuid, ref string errMsg) => DotNetDispatcher.ExecuteSafely(() => {
			var keyParameterId = articleConfigProvider.GetCurrentConfig()?.ExternalAttributeKeyDefinition?.StringId ?? string.Empty;
			OpenConfigurationEditor(objectConfigurations(), "Item <-> Object configuration",
				objectsReader.GetObjects(GetObjectsOption.Selected, keyParameterId).Any() ? null : Language.GetLang("LANG_WARNING_OBJECT_PROPERTIES_NOT_SHOWN"));
		}, out errMsg);

		private void OpenConfigurationEditor(AcAttributeConfigurationBuilder builder, string title, string warningMessage) {
			var availableConfigurations = builder.AllValidConfigurations(builder.ExternalAttributeManager).OfType<ConfigurationWrapper>();
			var viewModel = configurationEditorViewModelFactory.Value.Create(availableConfigurations, string.Empty, builder, builder.ExternalAttributeManager,
				builder.GaltenixAttributeManager, title, false, Language.GetLang("LANG_ARCHICAD"), null, null, null, warningMessage);
			DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(null, viewModel);
			builder.SetLastUsedConfiguration(viewModel.SelectedAttributeConfiguration.Configuration);
		}

		/// <summary>
		/// The name of the configuration zones are linked to rooms by, for ArchiCAD to show; false
		/// when it cannot be read.
		/// </summary>
		public bool TryGetRoomConfigName(ref string configName) => TryGetConfigName(roomConfigProvider.GetCurrentConfig, ref configName);

		/// <summary>
		/// The name of the configuration objects are linked to articles by; false when it cannot be read.
		/// </summary>
		public bool TryGetObjectConfigName(ref string configName) => TryGetConfigName(articleConfigProvider.GetCurrentConfig, ref configName);

		private static bool TryGetConfigName(Func<IAttributeConfigurationExtended> getCurrentConfig, ref string configName) {
			string name = null;
			if (!DotNetDispatcher.ExecuteSafely(() => name = getCurrentConfig().Name, out _)) {
				return false;
			}

			configName = name;
			return true;
		}

		/// <summary>
		/// Serves the client's selection calls (033 DbToArchiCadWcfClient) on ArchiCAD's pipe.
		/// </summary>
		public void StartIpcService() {
			var service = WcfService.GetInstance(context, roomConfigProvider, articleConfigProvider, getObjectsInRoomMethod, selectObjectsMethod, zonesProvider, parametersReader, selectZonesMethod);
			ipcServiceHost = new ServiceHost(service, new Uri(DbToArchiCadWcfClient.BaseAddress));
			ipcServiceHost.AddServiceEndpoint(typeof(IDbToModelWcfProxy), new NetNamedPipeBinding(), DbToModelWcfClientBase.EndPointSelectionManager);
			ipcServiceHost.Open();
		}

		public Task StopIpcServiceAsync() {
			var host = ipcServiceHost;
			ipcServiceHost = null;
			return host == null ? Task.CompletedTask : Task.Run(() => host.Close());
		}
	}
}
