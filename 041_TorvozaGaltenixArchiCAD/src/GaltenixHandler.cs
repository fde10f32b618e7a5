using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Desktop.Common;
using Desktop.Common.Wcf;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.DotNet;
using Frontend.Infrastructure.FrameworkConfiguration;
using Galtenix.Client.Configuration;
using Galtenix.Client.Warmup;
using Integration.Concepts;
using Ninject;
using Ninject.Syntax;
using Torvoza.Galtenix.ArchiCAD.Configuration;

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
			typeof(IModelMethodsProvider<AcZoneItem>), typeof(ICanReadElementParameterValues)
		};

		private readonly IArchiCADContextProxy context;
		private readonly IRoomConfigProvider roomConfigProvider;
		private readonly IArticleConfigProvider articleConfigProvider;
		private readonly ICanGetObjectsInRoom getObjectsInRoomMethod;
		private readonly ICanSelectObjectsInModel selectObjectsMethod;
		private readonly IModelMethodsProvider<AcZoneItem> zonesProvider;
		private readonly ICanReadElementParameterValues parametersReader;
		private readonly ICanSelectZones selectZonesMethod;
		private readonly ArchicadLoginProvider loginProvider;

		private ServiceHost ipcServiceHost;

		public GaltenixHandler(IArchiCADContextProxy context, IRoomConfigProvider roomConfigProvider, IArticleConfigProvider articleConfigProvider,
			ICanGetObjectsInRoom getObjectsInRoomMethod, ICanSelectObjectsInModel selectObjectsMethod, IModelMethodsProvider<AcZoneItem> zonesProvider,
			ICanReadElementParameterValues parametersReader, ICanSelectZones selectZonesMethod, ArchicadLoginProvider loginProvider) {
			this.context = context;
			this.roomConfigProvider = roomConfigProvider;
			this.articleConfigProvider = articleConfigProvider;
			this.getObjectsInRoomMethod = getObjectsInRoomMethod;
			this.selectObjectsMethod = selectObjectsMethod;
			this.zonesProvider = zonesProvider;
			this.parametersReader = parametersReader;
			this.selectZonesMethod = selectZonesMethod;
			this.loginProvider = loginProvider;
		}

		/// <summary>
		/// Called last when ArchiCAD loads the add-in, after ArchicadConfiguration is set: the
		/// bridge's model calls go into the container (made as the client makes its own: ArchiCAD
		/// starts no client) and the add-in's application, owned by ArchiCAD's main window, becomes
		/// the running host application.
		/// </summary>
		public static void RegisterBridgeInContainer(object bridge) {
			Configure.DiscoverAndConfigure<ContainerCreator>(builder => builder.Include(DesktopClientConfiguration.NamesOfAssembliesToReflect));
			BindBridge(Container.NinjectInstance, bridge);
			GaltenixClient.InitializeGaltenixClient(new GaltenixArchiCadApplication(ArchicadConfiguration.CurrentAcWindowHandle));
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
		}

		public bool IsLoggedIn() => loginProvider.IsLoggedIn;

		public void Logout() => loginProvider.Logout();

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
