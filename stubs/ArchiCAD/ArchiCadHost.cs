// Stands in for the ArchiCAD host program: it keeps a model of zones (each linked to a room of the
// project, or to none) and objects with their parameter values, answers the model calls of the
// add-in (041's IArchiCADContextProxy, ICanSelectZones, ICanGetObjectsInRoom, ICanSelectObjectsInModel,
// IModelMethodsProvider<AcZoneItem>, ICanReadElementParameterValues, ICanGetSelectedZones,
// ICanGetObjects) from it, and runs the work the add-in queues for ArchiCAD's thread when the host
// enters the add-in's context again (EnterContext). It does the native add-on's part (011 Module1) in
// its order and forms: LoadAddIn gives the add-in ArchiCAD's main window and hands its model calls to
// the add-in's handler (041 GaltenixHandler), then starts the add-in's selection service; UnloadAddIn
// stops it; the log-in state and log-out are asked of the handler, and the user's commands go to it:
// the room data sheet of the selected zone's room, the zone and object configuration editors, the
// names of the configurations in use.
using System;
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.DI;
using Integration.Concepts;
using Torvoza.Galtenix.ArchiCAD;
using Torvoza.Galtenix.ArchiCAD.Configuration;

namespace ArchiCAD.StandIn
{
    public sealed class ArchiCadHost : IArchiCADContextProxy, ICanSelectZones, ICanGetObjectsInRoom, ICanSelectObjectsInModel,
        IModelMethodsProvider<AcZoneItem>, ICanReadElementParameterValues, ICanGetSelectedZones, ICanGetObjects
    {
        private readonly object sync = new object();
        private readonly Queue<Action> contextQueue = new Queue<Action>();
        private readonly List<Element> zones = new List<Element>();
        private readonly List<Element> objects = new List<Element>();

        /// <summary>The zone selected in the model, if a zone is selected.</summary>
        public string SelectedZoneId { get; private set; }

        /// <summary>The objects selected in the model (element GUIDs).</summary>
        public IReadOnlyList<string> SelectedObjectGuids { get; private set; } = Array.Empty<string>();

        /// <summary>The add-in's handler, as the bridge asks the add-in's container for it.</summary>
        private Func<GaltenixHandler> handler;

        public void LoadAddIn(IntPtr mainWindowHandle) => LoadAddIn(mainWindowHandle, bridge =>
        {
            GaltenixHandler.RegisterBridgeInContainer(bridge);
            return () => Container.Instance.Get<GaltenixHandler>();
        });

        /// <summary>
        /// As LoadAddIn, with the add-in's container made by the given registration instead of the
        /// add-in's own (which loads the WPF parts too, and WPF does not run on Linux).
        /// </summary>
        public void LoadAddIn(IntPtr mainWindowHandle, Func<object, Func<GaltenixHandler>> registerBridge)
        {
            ArchicadConfiguration.CurrentAcWindowHandle = mainWindowHandle;
            handler = registerBridge(this);
            handler().StartIpcService();
        }

        /// <summary>ArchiCAD unloads the add-in: its selection service is down when this returns.</summary>
        public void UnloadAddIn() => handler().StopIpcServiceAsync().Wait();

        public bool IsLoggedIn() => handler().IsLoggedIn();

        public bool Logout()
        {
            handler().Logout();
            return true;
        }

        /// <summary>The user opens the room data sheet of the selected zone: the add-in gets the room the zone is linked to.</summary>
        public bool OpenRoomDataSheet(out string errMsg)
        {
            errMsg = null;
            return handler().TryOpenRDSForSelectedZone(zones.Single(z => z.Id == SelectedZoneId).RoomId, ref errMsg);
        }

        /// <summary>The user opens the editor of the zone (room) configurations.</summary>
        public bool OpenZoneConfiguration(out string errMsg)
        {
            errMsg = null;
            return handler().OpenAttributeConfiguration(ref errMsg);
        }

        /// <summary>The user opens the editor of the object (article) configurations on the selected object.</summary>
        public bool OpenObjectConfiguration(out string errMsg)
        {
            errMsg = null;
            return handler().OpenObjectConfiguration(SelectedObjectGuids.FirstOrDefault(), ref errMsg);
        }

        /// <summary>ArchiCAD shows the name of the configuration zones are linked to rooms by.</summary>
        public bool TryGetRoomConfigName(out string configName)
        {
            configName = null;
            return handler().TryGetRoomConfigName(ref configName);
        }

        /// <summary>ArchiCAD shows the name of the configuration objects are linked to articles by.</summary>
        public bool TryGetObjectConfigName(out string configName)
        {
            configName = null;
            return handler().TryGetObjectConfigName(ref configName);
        }

        public void AddZone(string id, IDictionary<string, string> parameters, int linkedRoomId = 0)
            => zones.Add(new Element(id, null, parameters) { RoomId = linkedRoomId });

        public void AddObject(string guid, string zoneId, IDictionary<string, string> parameters)
            => objects.Add(new Element(guid, zoneId, parameters));

        public void ExecuteOnNextContextEntry(Action action)
        {
            lock (sync)
            {
                contextQueue.Enqueue(action);
            }
        }

        /// <summary>
        /// ArchiCAD enters the add-in's context: the queued work runs, in order, on the caller's thread.
        /// </summary>
        public void EnterContext()
        {
            while (true)
            {
                Action action;
                lock (sync)
                {
                    if (contextQueue.Count == 0)
                    {
                        return;
                    }

                    action = contextQueue.Dequeue();
                }

                action();
            }
        }

        public void SelectZone(AcZoneItem zone)
        {
            SelectedZoneId = zone.Id;
            SelectedObjectGuids = Array.Empty<string>();
        }

        public void ClearSelection()
        {
            SelectedZoneId = null;
            SelectedObjectGuids = Array.Empty<string>();
        }

        public IEnumerable<AcZoneItem> GetSelectedZones()
            => SelectedZoneId == null ? Enumerable.Empty<AcZoneItem>() : new[] { new AcZoneItem(SelectedZoneId) };

        public IEnumerable<AcObjectInstance> GetObjects(GetObjectsOption option, string keyParameterId)
            => objects.Where(o => SelectedObjectGuids.Contains(o.Id))
                .Select(o => new AcObjectInstance(o.Id, o.Parameters.TryGetValue(keyParameterId, out var value) ? value : null))
                .ToList();

        public IEnumerable<AcObjectInstance> GetObjectsInRoom(AcZoneItem zone, string keyParameterId)
            => objects.Where(o => o.ZoneId == zone.Id)
                .Select(o => new AcObjectInstance(o.Id, o.Parameters.TryGetValue(keyParameterId, out var value) ? value : null))
                .ToList();

        public void SelectObjectsInModel(IEnumerable<string> objectGuids, string zoneId)
        {
            var known = new HashSet<string>(objects.Where(o => zoneId == null || o.ZoneId == zoneId).Select(o => o.Id), StringComparer.OrdinalIgnoreCase);
            SelectedZoneId = null;
            SelectedObjectGuids = objectGuids.Where(known.Contains).ToList();
        }

        public IEnumerable<AcZoneItem> GetModelItems(GetZoneOption option, IExternalAttributeDefinition keyParameter)
            => zones.Select(z => new AcZoneItem(z.Id)).ToList();

        public IEnumerable<AcParameterValue> GetParameterValues(string elementId, string parameterId)
        {
            var element = zones.Concat(objects).FirstOrDefault(e => e.Id == elementId);
            return element != null && element.Parameters.TryGetValue(parameterId, out var value)
                ? new[] { new AcParameterValue(value) }
                : Enumerable.Empty<AcParameterValue>();
        }

        private sealed class Element
        {
            public Element(string id, string zoneId, IDictionary<string, string> parameters)
            {
                Id = id;
                ZoneId = zoneId;
                Parameters = new Dictionary<string, string>(parameters);
            }

            public string Id { get; }

            public string ZoneId { get; }

            /// <summary>The project's room a zone is linked to (0: none).</summary>
            public int RoomId { get; init; }

            public Dictionary<string, string> Parameters { get; }
        }
    }
}
