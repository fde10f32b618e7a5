/*
 * Hosts the Octaga 3D control inside an embedded, borderless form and wraps its browser and model
 * API for IFC models. Callers load a model by path, recolor, hide or show products by GUID or IFC
 * class name, switch viewpoints and clip the view from above. A model becomes usable only when
 * BrowserChanged reports NewModel and the model's first root child is an active StreamingProject;
 * only then is isInitialized set, and nearly every public method returns early until it is.
 * Selection events from the model are forwarded as OnSelectedGuid, except while ResetColor
 * deselects with suspendNotify set. A cached buildings array, cleared on every browser event and
 * on close, feeds the color-reset and viewpoint code, and the context menu is rebuilt from the
 * live navigation object each time it opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using Octaga.Enterprise;
using Octaga.Enterprise.Ifc;
using Octaga.Enterprise.Math;
using Languages;

namespace Integration.IfcViewer
{
    /// <summary>
    /// Embeddable form: TopLevel is false and a single EnterpriseControl is docked to fill it, so
    /// it is shown by adding it to another container.
    /// </summary>
    public class OctagaViewerForm : Form
    {

        /// <summary>
        /// Raised with no arguments after the browser reports a newly loaded model, whether or not
        /// that model passed the streaming check that sets isInitialized.
        /// </summary>
        public delegate void ViewerReadyHandler();

        /// <summary>
        /// Carries the GUID and IFC type name of the product the user selected in the 3D view.
        /// </summary>
        public delegate void ViewerSelectionChanged(string guid,string type);

        /// <summary>
        /// Choices for SetNavigationStyle: Animate and Teleport change how the camera moves between
        /// viewpoints, while OrbitWithVerticalAxis changes the navigation mode itself.
        /// </summary>
        public enum NavigationType
        {
            Animate,
            Teleport,
            OrbitWithVerticalAxis
        }

        /// <summary>
        /// Maps a product GUID to the color it had the first time ColorObjects recolored it; later
        /// recolors of the same GUID never overwrite the entry.
        /// </summary>
        public Dictionary<string,Color> OldColors { get; set; } = new Dictionary<string,Color>();

        private const string DeveloperName = "Torvoza AS";

        private const string DeveloperKey = "YOUR_OCTAGA_DEVELOPER_KEY";

        /// <summary>
        /// Name under which the current clip plane is registered in the model, so
        /// RemoveCurrentClipPlane can find it again by lookup.
        /// </summary>
        private const string ClipPlaneName = "Current::ClipPlane";

        /// <summary>
        /// True only while a streaming model is loaded and its selection handlers are attached;
        /// cleared on every browser event, on CloseOmxModel and on disposal.
        /// </summary>
        private bool isInitialized;

        private ToolStripMenuItem navigationMenu;
        private ToolStripMenuItem collisionMenu;
        private ToolStripMenuItem headlightMenu;
        private ToolStripMenuItem transitionMenu;
        private ToolStripMenuItem imageMenu;
        private ToolStripMenuItem showWireFrameMenu;
        private ToolStripMenuItem performanceMenu;

        /// <summary>
        /// Name passed to the previous SetViewPoint call; the next call uses it to decide which
        /// saved camera pose to update.
        /// </summary>
        private string prevViewpointName;
        /// <summary>
        /// Camera pose saved when the Perspective viewpoint is left; while it is null, the
        /// perspective view is computed or taken from the model instead.
        /// </summary>
        private Rotation4 previousPerspectiveOrientation;
        private Vec3 previousPerspectivePosition;
        /// <summary>
        /// Camera pose saved when the Plan viewpoint is left; while it is null, getPlanViewpoint
        /// falls back to the model's "Top" viewpoint.
        /// </summary>
        private Rotation4 previousPlanOrientation;
        private Vec3 previousPlanPosition;
        /// <summary>
        /// Set while ResetColor deselects an object, so AfterSelect does not report that
        /// deselection to OnSelectedGuid.
        /// </summary>
        private bool suspendNotify;

        /// <summary>
        /// Backing field for Wired; it keeps the requested wireframe state even before a model is
        /// loaded.
        /// </summary>
        private bool lWired;

        /// <summary>
        /// The buildings of the current model
        /// </summary>
        private IfcBuilding[] buildings;
        
        /// <summary>
        /// Raised from AfterSelect for each user selection of an IfcProduct, unless suspendNotify
        /// is set.
        /// </summary>
        public event ViewerSelectionChanged OnSelectedGuid;
        public event ViewerReadyHandler ViewerReady;

        /// <summary>
        /// Builds the designer controls, then hooks disposal, the context menu and the browser
        /// events. A missing native library during InitializeComponent is caught and reported to
        /// the user with a message box.
        /// </summary>
        public OctagaViewerForm()
        {
            TopLevel = false;

            try
            {
                // The two catch clauses cover both ways a missing native library surfaces here:
                // wrapped in a TargetInvocationException raised through reflection, or thrown
                // directly.
                InitializeComponent();
            }
            catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is DllNotFoundException)
            {
                ShowCorruptInstallWarning();
            }
            catch (DllNotFoundException)
            {
                ShowCorruptInstallWarning();
            }

            // On disposal the loaded model is disposed before the control itself, and
            // isInitialized is cleared so no later call touches the released model.
            Disposed += (sender, args) =>
            {
                if (enterpriseControl == null) return;

                // Cleanup Octaga
                ((IDisposable)enterpriseControl.GetBrowser().GetModel())?.Dispose();
                isInitialized = false;
                enterpriseControl.Dispose();
            };

            // Initalize menu items
            BuildContextMenu();

            // Setup the Octaga viemwer
            enterpriseControl.SetDeveloperKey(DeveloperName, DeveloperKey);
            enterpriseControl.GlobalRenderSettings().AntiAliasing = true;
            // BrowserChanged is the only place isInitialized becomes true, so every
            // model-dependent method waits for this event.
            enterpriseControl.GetBrowser().BrowserChanged += BrowserChanged;
            // isInitialized is still false here, so this only stores the flag; the wireframe is
            // applied to a model the next time Wired is set after loading.
            Wired = false;
            // Solid is a get-only auto-property, so it can be assigned only in the constructor; it
            // stays true and gates every per-object solid show and hide below.
            Solid = true;
        }

        /// <summary>
        /// Setting Wired shows or hides the whole model's wireframe at once when a model is loaded;
        /// before that, only the flag changes.
        /// </summary>
        public bool Wired
        {
            get => lWired;
            set
            {
                lWired = value;

                if (!isInitialized) return;

                // Set wired model in octaga
                if (lWired)
                {
                    enterpriseControl.GetBrowser().GetModel().Wired().Show();
                }
                else
                {
                    enterpriseControl.GetBrowser().GetModel().Wired().Hide();
                }
            }
        }

        private bool Solid { get; }

        /// <summary>
        /// Looked up from the current model on every access, so it always targets the model now in
        /// the browser.
        /// </summary>
        private Navigation NavigationObject => enterpriseControl.GetBrowser().GetModel().GetNavigationObject();

        /// <summary>
        /// Caches the model's IfcBuilding objects on first access after a load and returns an empty
        /// array while no model is initialized. For example, a model with no IfcBuilding yields
        /// Length 0, which sends the reset methods to their IfcSpace fallback.
        /// </summary>
        private IfcBuilding[] Buildings => isInitialized ? buildings ?? (buildings = enterpriseControl.GetBrowser().GetModel().GetObjectsByType<IfcBuilding>()) : new IfcBuilding[] { };

        /// <summary>
        /// Maps the enum to the engine's string names. The first two choices set the transition
        /// type and the third sets the navigation type, so OrbitWithVerticalAxis leaves the current
        /// transition unchanged.
        /// </summary>
        public void SetNavigationStyle(NavigationType style)
        {
            if (!isInitialized) return;

            switch (style)
            {
                case NavigationType.Animate:
                    NavigationObject.CurrentTransitionType = "ANIMATE";
                    break;
                case NavigationType.Teleport:
                    NavigationObject.CurrentTransitionType = "TELEPORT";
                    break;
                case NavigationType.OrbitWithVerticalAxis:
                    // The navigation type (not a transition) that turns the view about the
                    // vertical axis.
                    NavigationObject.CurrentType = "TURNTABLE";
                    break;
            }
        }

        /// <summary>
        /// Null or empty paths are ignored; otherwise loading starts, and the outcome arrives later
        /// through BrowserChanged.
        /// </summary>
        public void SetTargetModel(string viewerModelPath)
        {
            if (string.IsNullOrEmpty(viewerModelPath)) return;
            enterpriseControl.GetBrowser().LoadURL(viewerModelPath);
        }

        /// <summary>
        /// Optionally deselects the current object, then restores the original colors of every
        /// building, or of every space when the model has no buildings.
        /// </summary>
        public void ResetColor(bool deselect)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();
            SelectableObject selectable;

            // Find the selected object in the Model
            try
            {
                // If GetSelectedObject throws, the whole reset is abandoned, including the color
                // restore below.
                selectable = model.GetSelectedObject();
            }
            catch (Exception)
            {
                return;
            }

            // Check if we should deselect the object (without firing select events)
            if (selectable != null && deselect)
            {
                // suspendNotify wraps Deselect so that AfterSelect, if it is raised, does not
                // forward a selection change.
                suspendNotify = true;
                selectable.Deselect();
                suspendNotify = false;
            }

            // Reset ifc building colors
            foreach (var b in Buildings)
            {
                b.ResetColor();
            }

            // If there are no buildings try spaces
            if (Buildings.Length == 0)
            {
                foreach (var s in model.GetObjectsByType<IfcSpace>())
                {
                    s.ResetColor();
                }
            }
        }

        public bool IsInitialized() => isInitialized;

        /// <summary>
        /// Detaches the model from the browser before disposing it, so the browser does not keep a
        /// disposed model. The building cache is dropped so the next model is queried afresh.
        /// </summary>
        public void CloseOmxModel()
        {
            if (!isInitialized) return;

            buildings = null;

            // Clear the viewer
            var model = (IDisposable) enterpriseControl.GetBrowser().GetModel();
            enterpriseControl.GetBrowser().ReplaceModel(null);
            // Disposing
            model?.Dispose();

            isInitialized = false;
        }

        /// <summary>
        /// Saves the current camera pose under the previous viewpoint name, then binds the
        /// requested viewpoint. It returns false for unknown names or when no viewpoint can be
        /// built. Example: calling "Plan" after "Perspective" stores the perspective pose, and a
        /// later "Perspective" restores it.
        /// </summary>
        public bool SetViewPoint(string name)
        {
            if (!isInitialized) return false;

            //store position before changing viewpoint
            var avatar = enterpriseControl.GetBrowser().GetModel().GetNavigationObject().AvatarObject;
            switch (prevViewpointName)
            {
                case "Perspective":
                    previousPerspectiveOrientation = avatar.Orientation;
                    previousPerspectivePosition = avatar.Position;
                    break;
                case "Plan":
                    previousPlanOrientation = avatar.Orientation;
                    previousPlanPosition = avatar.Position;
                    break;
            }
            // The name is recorded even when the lookup below fails or the name is "Home", so the
            // next call saves no pose in either case.
            prevViewpointName = name;
            // Any clip plane left by LookAtObjectClipTop is removed whenever the viewpoint
            // changes.
            RemoveCurrentClipPlane();
            Viewpoint viewpoint = null;
            switch (name)
            {
                // Home skips the saved perspective pose but leaves it stored for later Perspective
                // calls.
                case "Home":
                    //Same as perspective, but do not use cached viewpoint
                    viewpoint = getPerspectiveViewpoint(false);
                    break;
                case "Perspective":
                    viewpoint = getPerspectiveViewpoint(true);
                    break;
                case "Plan":
                    viewpoint = getPlanViewpoint();
                    break;
                default:
                    break;
            }
            if (viewpoint == null)
                return false;
            viewpoint.Bind();
            return true;
        }

        /// <summary>
        /// Color all sites and buildings of the model.
        /// </summary>
        public void ColorAllObjects(Color newColor)
        {
            if (!isInitialized) return;

            // Sites and buildings are combined into one GUID list, so ColorObjects records their
            // original colors and recolors them in a single pass.
            var guids = enterpriseControl.GetBrowser().GetModel().GetObjectsByType<IfcSite>().Select(item => item.Guid).ToList();
            guids.AddRange(Buildings.Select(building => building.Guid));
            ColorObjects(guids, newColor);
        }

        /// <summary>
        /// Recolors each GUID that resolves to an IfcProduct and skips the rest. With clearColors
        /// set, ResetColor(true) first deselects and restores building or space colors.
        /// </summary>
        public void ColorObjects(IEnumerable<string> guids, Color newColor, bool clearColors = false)
        {
            if (!isInitialized) return;

            if (clearColors)
            {
                // Reset current selection and colors
                ResetColor(true);
            }

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (var guid in guids)
            {
                if (!(model.GetNamedObject(guid) is IfcProduct product)) continue;

                // Only the first color seen is kept, so coloring a GUID twice does not replace its
                // original color with the first new color.
                if (!OldColors.ContainsKey(guid))
                {
                    OldColors.Add(guid, product.GetColor());
                }

                product.SetColor(newColor);
            }
        }

        public bool CreateImageOfCurrentView(string filename)
        {
            // Writes the current rendering to the given file and returns the control's success
            // flag; unlike the model methods, it does not check isInitialized.
            return enterpriseControl.TakeScreenshot(filename);
        }

        /// <summary>
        /// Restores colors only for the given GUIDs, skipping unresolved GUIDs and non-products;
        /// OldColors is left as it is.
        /// </summary>
        public void ResetColor(IEnumerable<string> guids)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (var guid in guids)
            {
                if (model.GetNamedObject(guid) is IfcProduct product)
                {
                    product.ResetColor();
                }
            }
        }

        public void ResetAllBuildingColors()
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();

            // Reset
            foreach (var b in Buildings)
            {
                b.ResetColor();
            }

            // If there are no buildings try spaces
            if (Buildings.Length == 0)
            {
                // Reset ifc space colors
                foreach (var s in model.GetObjectsByType<IfcSpace>())
                {
                    s.ResetColor();
                }
            }
        }

        /// <summary>
        /// Earlier selection and colors are cleared first, so only the objects passed here stay
        /// red.
        /// </summary>
        public void MarkObjects(IEnumerable<string> guids)
        {            
            ColorObjects(guids, System.Drawing.Color.Red, true);
        }

        public void MarkObject(string guid)
        {
            ColorObjects(new [] { guid }, System.Drawing.Color.Red, true);
        }

        /// <summary>
        /// Hides the whole model's solid geometry and, when wireframe is on, its wireframe too. The
        /// clip plane is removed first, so a later show starts unclipped.
        /// </summary>
        public void HideAllObjects()
        {
            if (!isInitialized) return;

            RemoveCurrentClipPlane();

            enterpriseControl.GetBrowser().GetModel().Solid().Hide();

            if (Wired)
            {
                enterpriseControl.GetBrowser().GetModel().Wired().Hide();
            }
        }

        public void ShowAllObjects()
        {
            if (!isInitialized) return;

            RemoveCurrentClipPlane();

            enterpriseControl.GetBrowser().GetModel().Solid().Show();

            if (Wired)
            {
                enterpriseControl.GetBrowser().GetModel().Wired().Show();
            }
        }

        /// <summary>
        /// Hides everything, then shows solid and wireframe for each instance of the named IFC
        /// classes; class names with no instances add nothing.
        /// </summary>
        public void ShowOnlyInstancesOfClasses(params string[] classNames)
        {
            if (!isInitialized) return;

            HideAllObjects();

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (string className in classNames)
            {
                foreach (var pObject in model.GetObjectsByType(className))
                {
                    if (!(pObject is IfcProduct product)) continue;

                    if (Solid && product.Solid().Hidden)
                    {
                        product.Solid().Show();
                    }

                    if (Wired && product.Wired().Hidden)
                    {
                        product.Wired().Show();
                    }
                }
            }
        }

        /// <summary>
        /// Hides instances of the named classes without touching other objects; the Hidden checks
        /// skip objects that are already hidden.
        /// </summary>
        public void HideInstancesOfClasses(params string[] classNames)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (string className in classNames)
            {
                foreach (var pObject in model.GetObjectsByType(className))
                {
                    if (!(pObject is IfcProduct product)) continue;
                    if (Solid && !product.Solid().Hidden)
                        product.Solid().Hide();
                    if (Wired && !product.Wired().Hidden)
                        product.Wired().Hide();
                }
            }
        }

        /// <summary>
        /// Shows instances of the named classes without hiding anything else; this is the
        /// counterpart of HideInstancesOfClasses.
        /// </summary>
        public void ShowInstancesOfClasses(params string[] classNames)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (string className in classNames)
            {
                foreach (var pObject in model.GetObjectsByType(className))
                {
                    var product = pObject as IfcProduct;
                    if (product == null) continue;
                    if (Solid)
                    {
                        if (product.Solid().Hidden)
                        {
                            product.Solid().Show();
                        }
                    }
                    if (Wired)
                    {
                        if (product.Wired().Hidden)
                        {
                            product.Wired().Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides only the products whose GUIDs are given; GUIDs that do not resolve to an
        /// IfcProduct are skipped.
        /// </summary>
        public void HideObjects(IEnumerable<string> guids)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (var guid in guids)
            {
                if (!(model.GetNamedObject(guid) is IfcProduct product)) continue;
                if (Solid && !product.Solid().Hidden)
                {
                    product.Solid().Hide();
                }

                if (Wired && !product.Wired().Hidden)
                {
                    product.Wired().Hide();
                }
            }
        }

        /// <summary>
        /// Shows solid and, when Wired is on, wireframe geometry for the given products that are
        /// currently hidden.
        /// </summary>
        public void ShowObjects(IEnumerable<string> guids)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();

            foreach (var guid in guids)
            {
                if (!(model.GetNamedObject(guid) is IfcProduct product)) continue;
                if (Solid)
                {
                    if (product.Solid().Hidden)
                    {
                        product.Solid().Show();
                    }
                }

                if (Wired)
                {
                    if (product.Wired().Hidden)
                    {
                        product.Wired().Show();
                    }
                }
            }
        }

        /// <summary>
        /// Leaves exactly the given GUIDs visible by hiding everything first; HideAllObjects and
        /// ShowObjects each check isInitialized themselves.
        /// </summary>
        public void ShowOnlyObjects(string[] guids)
        {
            HideAllObjects();
            ShowObjects(guids);
        }

        /// <summary>
        /// Moves the camera to one product with the engine's LookAt; unknown GUIDs and non-products
        /// do nothing.
        /// </summary>
        public void LookAtObject(string guid)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();
            if (!(model?.GetNamedObject(guid) is IfcProduct pro)) return;

            pro.LookAt();
        }

        /// <summary>
        /// Passes each GetNamedObject result straight to ZoomTo, so all the objects are framed
        /// together; there is no isInitialized check here.
        /// </summary>
        public void LookAtObjects(IEnumerable<string> guids)
        {
            var model = enterpriseControl.GetBrowser().GetModel();
            model?.ZoomTo(guids.Select(model.GetNamedObject).ToArray());
        }

        /// <summary>
        /// Builds one axis-aligned box around all found products and places a new viewpoint above
        /// its center. The height is chosen so the larger of the X and Y spans fits a 45-degree
        /// field of view.
        /// </summary>
        public void LookAtObjectsFromTop(IEnumerable<string> guids)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();
            if (model == null) return;

            var products = new List<IfcProduct>();

            foreach (var guid in guids)
            {
                if (model.GetNamedObject(guid) is IfcProduct product)
                {
                    products.Add(product);
                }
            }

            if (products.Count == 0)
            {
                // no elements found
                return;
            }

            // The start values are the extremes of float, so the first box always replaces them.
            var minx = float.MaxValue;
            var miny = float.MaxValue;
            var minz = float.MaxValue;
            var maxx = float.MinValue;
            var maxy = float.MinValue;
            var maxz = float.MinValue;

            var extentBoxes = products.Select(product => product.Extents).ToList();
            foreach (var box in extentBoxes)
            {
                // Each box is stored as center and size, so its bounds are the center plus or
                // minus half the size. Example: center X 10 and size X 4 give bounds 8 to 12.
                minx = System.Math.Min(minx, box.Center.X - box.Size.X / 2);
                maxx = System.Math.Max(maxx, box.Center.X + box.Size.X / 2);

                miny = System.Math.Min(miny, box.Center.Y - box.Size.Y / 2);
                maxy = System.Math.Max(maxy, box.Center.Y + box.Size.Y / 2);

                minz = System.Math.Min(minz, box.Center.Z - box.Size.Z / 2);
                maxz = System.Math.Max(maxz, box.Center.Z + box.Size.Z / 2);
            }

            var x = maxx - minx;
            var y = maxy - miny;
            var z = maxz - minz;

            var size = new Vec3(x, y, z);

            // The merged box is rebuilt in center-and-size form; for example, X bounds 8 to 20
            // give size 12 and center 14.
            var extent = new AABB(new Vec3(minx + x / 2, miny + y / 2, minz + z / 2), size);

            var vp = model.CreateParametricObject<Viewpoint>();

            vp.CenterOfRotation = extent.Center;
            vp.FieldOfView = (float)(Math.PI / 4);

            var focalLength = CalculateFocalLength(Octaga.Enterprise.Math.Axis.X, Octaga.Enterprise.Math.Axis.Y, extent, vp.FieldOfView);

            var normXYFocalXY = new Vec3(extent.Center);
            // The camera sits at the box center, raised by the full box height plus the focal
            // length. No Orientation is set, so the viewpoint keeps its default orientation.
            normXYFocalXY.Z += extent.Size.Z + focalLength;
            vp.Position = normXYFocalXY;

            vp.Bind();
        }

        /// <summary>
        /// Shows only the object's parent when it has one and clips everything above at most 2.1
        /// units from the object's base. It then views the object from above, and if a mark color
        /// is given, colors the product and resets the color after the camera transition.
        /// </summary>
        public void LookAtObjectClipTop(string guid, Color colorMarkGuid)
        {
            if (!isInitialized) return;

            var model = enterpriseControl.GetBrowser().GetModel();
            var obj = model.GetNamedObject(guid);

            if (!(obj is IfcProduct)) return;

            // Show children of parent
            if (obj.Parent is IfcProduct parent)
            {
                HideAllObjects();

                if (Solid && parent.Solid().Hidden)
                {
                    parent.Solid().Show();
                }

                if (Wired && parent.Wired().Hidden)
                {
                    parent.Wired().Show();
                }
            }
            var product = (IfcProduct) obj;

            var extentsVis = product.Extents;

            AABB extents;
            // Tall objects are trimmed to 2.1 units measured up from their bottom, so the center
            // drops by half the removed height. Example: size Z 6 and center Z 3 (span 0 to 6)
            // give size Z 2.1 and center 3 - 3.9 * 0.5 = 1.05, span 0 to 2.1.
            if (extentsVis.Size.Z > 2.1f)
            {
                var size = new Vec3(extentsVis.Size.X,
                    extentsVis.Size.Y,
                    2.1f);
                extents = new AABB(new Vec3(extentsVis.Center.X,
                    extentsVis.Center.Y,
                    extentsVis.Center.Z - (extentsVis.Size.Z - 2.1f) * 0.5f),
                    size);
            }
            else
            {
                extents = extentsVis;
            }


            // create a clip plane
            CreateTopClipPlaneFromExtent(extents);

            // now clip the bounding box
            var vp = model.CreateParametricObject<Viewpoint>();

            vp.CenterOfRotation = extents.Center;
            vp.FieldOfView = (float)(Math.PI / 4);

            var focalLength = CalculateFocalLength(Octaga.Enterprise.Math.Axis.X,Octaga.Enterprise.Math.Axis.Y,extents,vp.FieldOfView);

            var normXYFocalXY = new Vec3(extents.Center);
            normXYFocalXY.Z += extents.Size.Z + focalLength;
            vp.Position = normXYFocalXY;

            vp.Bind();

            // Color.Empty means no marking, so no timer is started.
            if (colorMarkGuid == Color.Empty)
                return;

            // Mark the selected
            ColorObjects(new [] { product.Guid},colorMarkGuid);

            //call reset color delegate some few moments later
            var timeout = 600.0; //transition default is 600 ms
            // With animated transitions, the transition time in seconds is added as milliseconds;
            // for example, TransitionTime 1 gives 600 + 1000 = 1600 ms.
            if (model.GetNavigationObject().CurrentTransitionType == "ANIMATE")
            {
                //add animation time before resetting color
                timeout += model.GetNavigationObject().TransitionTime * 1000;
            }
            // One-shot timer. System.Timers.Timer raises Elapsed on a thread-pool thread, so its
            // handler marshals the reset back to the form.
            var colorTimer = new System.Timers.Timer(timeout); // .6 + transitiontime seconds
            colorTimer.Elapsed += OnLookAtObjectClipTopTimerEnded;
            colorTimer.AutoReset = false;
            colorTimer.Enabled = true;
        }

        /// <summary>
        /// Matches ResetColor(bool), so the timer callback can queue it through BeginInvoke.
        /// </summary>
        private delegate void ResetColorDelegate(bool deselect);

        /// <summary>
        /// Distance at which the larger extent along the two axes fills the field of view:
        /// max(span1, span2) / tan(fov / 2) / 2. Example: spans 10 and 6 at 45 degrees give 10 /
        /// 0.4142 / 2 ≈ 12.07.
        /// </summary>
        private static float CalculateFocalLength(Octaga.Enterprise.Math.Axis axis1, Octaga.Enterprise.Math.Axis axis2, AABB extents, float fieldOfView)
        {
            return System.Math.Max(extents.Size[(int)axis1], extents.Size[(int)axis2]) / (float)System.Math.Tan(fieldOfView * 0.5f) * 0.5f;
        }

        /// <summary>
        /// Returns the eight corners of the box. Index 0 is the minimum corner, and indices 3, 4, 6
        /// and 7 lie on the top face, where Z is largest.
        /// </summary>
        private static Vec3[] CalculateExtentsPoints(AABB extents)
        {
            var bottomleft = extents.Center - extents.Size * 0.5f;
            var bottomright = bottomleft + new Vec3(extents.Size.X, 0, 0);
            var topleft = bottomleft + new Vec3(0, extents.Size.Y, 0);
            var obottomleft = bottomleft + new Vec3(0, 0, extents.Size.Z);
            var otopleft = obottomleft + (bottomright - bottomleft);
            var bottomtopright = bottomright + (topleft - bottomleft);
            var obottomtop = obottomleft + (topleft - bottomleft);
            var otopright = otopleft + (topleft - bottomleft);
            return new Vec3[] {bottomleft, bottomright, topleft, obottomleft, otopleft, bottomtopright, obottomtop, otopright};
        }

        /// <summary>
        /// Builds a plane (a, b, c, d) through three points: the normal is the normalized cross
        /// product of two edges, and d is the normal times p1, taken before the normal is negated.
        /// Example: the top-face corners 7, 6 and 3 of a box whose top is at Z 2.1 give (0, 0, -1,
        /// 2.1).
        /// </summary>
        private static Vec4 CalculatePlane(Vec3 p1, Vec3 p2, Vec3 p3)
        {
            var normal = ((p2 - p1).Cross(p3 - p1)).Normalize();
            var d = normal * p1;
            normal *= -1.0f;
            return new Vec4(normal.X, normal.Y, normal.Z, d);
        }

        /// <summary>
        /// Runs on a timer thread: it disposes the timer and queues ResetColor(false) on the form's
        /// thread, so colors reset without deselecting.
        /// </summary>
        private void OnLookAtObjectClipTopTimerEnded(object source, ElapsedEventArgs e)
        {
            (source as System.Timers.Timer)?.Dispose();
            BeginInvoke(new ResetColorDelegate(ResetColor),false);
        }

        /// <summary>
        /// Prefers the pose saved when the plan view was last left; otherwise it uses the model's
        /// viewpoint labelled "Top", or null if there is none.
        /// </summary>
        private Viewpoint getPlanViewpoint()
        {
            // Return immediately if there is no model
            if (!isInitialized)
                return null;

            var final = _getViewpointFromCached(previousPlanPosition, previousPlanOrientation);
            if (final != null)
                return final;

            // If no cached viewpoint, return the viewpoint from Octaga
            return _getViewpointFromOctaga("Top");
        }

        /// <summary>
        /// Uses the saved pose when allowed; otherwise it computes an oblique view when the model
        /// has exactly one building, or falls back to the model's "Perspective" viewpoint.
        /// </summary>
        private Viewpoint getPerspectiveViewpoint(bool useCachedIfExists)
        {
            // Return immediately if there is no model
            if (!isInitialized)
                return null;

            Viewpoint final;
            if (useCachedIfExists)
            {
                final = _getViewpointFromCached(previousPerspectivePosition, previousPerspectiveOrientation);
                if (final != null)
                    return final;
            }

            // If buildings != 1, return the viewpoint from Octaga
            if (Buildings.Length != 1)
                return _getViewpointFromOctaga("Perspective");

            // Get the building
            var building = Buildings[0];
            // Create a new viewpoint
            final = enterpriseControl.GetBrowser().GetModel().CreateParametricObject<Viewpoint>();
            final.CenterOfRotation = building.Extents.Center;

            // Set horizontal angle
            var horizontal = (float)(Math.PI / 4);
            final.FieldOfView = horizontal;

            // Set position, artificial. Assume that the viewpoint looks at the
            // center of the bounding box, 45 degrees away from all axis
            var deltaVector = new Vec3(1, 1, 0.5f);
            deltaVector.Normalize();
            var position = new Vec3(deltaVector);
            // Half the box diagonal over tan of half the field of view, plus the larger horizontal
            // extent, is then scaled by 0.4. Example: a 30 × 20 × 10 box gives 18.71 / 0.4142 ≈
            // 45.17, plus 30 is 75.17, times 0.4 ≈ 30.07.
            var length = building.Extents.Size.Length() / 2 / (float)Math.Tan(horizontal/2);
            length += Math.Max(building.Extents.Size[0], building.Extents.Size[1]);
            position *= length;
            var zoom = 0.4f;
            position *= zoom;
            final.Position = building.Extents.Center + position;

            // The orientation is the Z rotation applied after the product of the Y-axis turn and
            // the quarter turn about Z; quaternion order matters here.
            var tilt1 = new Quaternion(new Rotation4(0, 1, 0, 1.1780972f));
            var tilt2 = new Quaternion(new Rotation4(0, 0, 1, (float)(Math.PI / 2)));
            var tilt = tilt1 * tilt2;
            var rotation = new Quaternion(new Rotation4(0, 0, 1, (float)(Math.PI / 4)));
            var final2 = rotation * tilt;
           
            final.Orientation = new Rotation4(final2);
            return final;
        }

        /// <summary>
        /// Builds a viewpoint from a saved pose, or returns null if either part was never saved.
        /// The center of rotation is the first building's center when any building exists.
        /// </summary>
        private Viewpoint _getViewpointFromCached(Vec3 position, Rotation4 orientation)
        {
            // If there is no cached values
            if (position == null || orientation == null)
                return null;
            // Otherwise use cached values
            var final = enterpriseControl.GetBrowser().GetModel().CreateParametricObject<Viewpoint>();
            if (Buildings.Length != 0)
            {
                final.CenterOfRotation = Buildings[0].Extents.Center;
            }

            var horizontal = (float)(Math.PI / 4);
            final.FieldOfView = horizontal;
            final.Position = position;
            final.Orientation = orientation;
            return final;
        }

        private Viewpoint _getViewpointFromOctaga(string name)
        {
            // Returns the first model viewpoint whose Text equals the name, or null.
            return enterpriseControl.GetBrowser().GetModel().GetObjectsByType<Viewpoint>().FirstOrDefault(v => v.Text == name);
        }

        /// <summary>
        /// The new plane is added under the root object so it applies to the scene, and it is
        /// registered under ClipPlaneName for later lookup.
        /// </summary>
        private ClipPlane CreateClipPlane()
        {
            var plane = enterpriseControl.GetBrowser().GetModel().CreateParametricObject<ClipPlane>();
            enterpriseControl.GetBrowser().GetModel().GetRootObject().AddChild(plane);

            enterpriseControl.GetBrowser().GetModel().UpdateNamedObject(ClipPlaneName, plane);
            return plane;
        }

        /// <summary>
        /// Detaches the plane registered under ClipPlaneName from the root; it does nothing when
        /// the lookup returns null.
        /// </summary>
        private void RemoveCurrentClipPlane()
        {
            // Remove the old plane if any
            var plane = enterpriseControl.GetBrowser().GetModel().GetNamedObject(ClipPlaneName);
            if (plane != null)
            {
                enterpriseControl.GetBrowser().GetModel().GetRootObject().RemoveChild(plane);
            }
        }

        /// <summary>
        /// Replaces any existing clip plane with one on the top face of the given box, built from
        /// three of its top corners.
        /// </summary>
        private void CreateTopClipPlaneFromExtent(AABB extents)
        {
            if (extents == null)
                return;

            RemoveCurrentClipPlane();

            // Now retreive the new plane
            var clipPlane = CreateClipPlane();
            var extentsPnts = CalculateExtentsPoints(extents);
            clipPlane.Plane = CalculatePlane(extentsPnts[7], extentsPnts[6], extentsPnts[3]);
        }

        /// <summary>
        /// Builds the fixed menu entries; the navigation and transition submenus stay empty until
        /// the menu opens. Each item's Name holds the value its click handler checks.
        /// </summary>
        private void BuildContextMenu()
        {
            navigationMenu = contextMenu.Items.Add(Language.GetLang("LANG_NAVIGATION_MODE")) as ToolStripMenuItem;
            transitionMenu = contextMenu.Items.Add(Language.GetLang("LANG_TRANSITION_MODE")) as ToolStripMenuItem;

            performanceMenu = contextMenu.Items.Add(Language.GetLang("LANG_PERFORMANCE")) as ToolStripMenuItem;
            performanceMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                new ToolStripMenuItem(Language.GetLang("LANG_BEST_QUALITY"), null, performanceMenu_Click, "HIGH"),
                new ToolStripMenuItem(Language.GetLang("LANG_MEDIUM_QUALITY"),null,performanceMenu_Click, "MEDIUM"),
                new ToolStripMenuItem(Language.GetLang("LANG_BEST_PERFORMANCE"),null,performanceMenu_Click, "LOW")
            });

            showWireFrameMenu = contextMenu.Items.Add("Space Wire Frame", null, showWireFrameMenu_Click) as ToolStripMenuItem;
            headlightMenu = contextMenu.Items.Add(Language.GetLang("LANG_HEADLIGHT"),null, headlightMenu_Click) as ToolStripMenuItem;
            collisionMenu = contextMenu.Items.Add(Language.GetLang("LANG_COLLISION_DETECTION"), null, colissionMenu_Click) as ToolStripMenuItem;
            contextMenu.Opening += contextMenu_Opening;

            imageMenu = (ToolStripMenuItem)contextMenu.Items.Add(Language.GetLang("LANG_PICTURE"));
            imageMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                new ToolStripMenuItem(Language.GetLang("LANG_SAVE_IMAGE_TO_FILE"), null, imageMenu_Click, "SAVE_TO_FILE"),
            });
        }

        /// <summary>
        /// Each time the menu opens, the submenus and check marks are refreshed from the live
        /// navigation object; with no model, the whole menu is disabled.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            //If viewer isn't initialized, disable and
            //return
            if (!isInitialized)
            {
                contextMenu.Enabled = false;
                return;
            }
            contextMenu.Enabled = true;
            navigationMenu.DropDownItems.Clear();
            //Bind available navigation types to menu
            foreach (var type in NavigationObject.AvailableTypes)
            {
                // The item Name holds the raw engine type string, which the click handler writes
                // back into CurrentType.
                var item = new ToolStripMenuItem(Language.GetLang("LANG_" + type.ToUpperInvariant()) + "   [" + type.ToLowerInvariant() + "]", null, navigationMenu_ChangeNavigationMode, type);
                
                // Check if its the currently selected navigation
                if (enterpriseControl.GetBrowser().GetModel().GetNavigationObject().CurrentType == type)
                {
                    item.Checked = true;
                }

                navigationMenu.DropDownItems.Add(item);

                //Set values for the checkboxes
                collisionMenu.Checked = NavigationObject.CollisionDetection;
                headlightMenu.Checked = NavigationObject.Headlight;
                showWireFrameMenu.Checked = Wired;
            }

            transitionMenu.DropDownItems.Clear();
            //Bind available navigation transitions to menu
            foreach (var type in NavigationObject.AvailableTransitionTypes)
            {
                var item = new ToolStripMenuItem(Language.GetLang("LANG_" + type.ToUpperInvariant()) + "  [" + type.ToLowerInvariant() + "]", null, transitionMenu_ChangeTransitionMode, type);

                // Check if its the currently selected transition
                if (NavigationObject.CurrentTransitionType == type)
                {
                    item.Checked = true;
                }
                transitionMenu.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Relies on the item Name set in contextMenu_Opening being a valid engine type string.
        /// </summary>
        private void navigationMenu_ChangeNavigationMode(object sender, EventArgs e)
        {
            if (sender is ToolStripDropDownItem item)
            {
                NavigationObject.CurrentType = item.Name;
            }
        }

        private void transitionMenu_ChangeTransitionMode(object sender, EventArgs e)
        {
            if (sender is ToolStripDropDownItem item)
            {
                NavigationObject.CurrentTransitionType = item.Name;
            }
        }

        private void headlightMenu_Click(object sender, EventArgs e)
        {
            NavigationObject.Headlight = !NavigationObject.Headlight;
        }

        private void showWireFrameMenu_Click(object sender, EventArgs e)
        {
            Wired = !Wired;
        }

        private void colissionMenu_Click(object sender, EventArgs e)
        {
            NavigationObject.CollisionDetection = !NavigationObject.CollisionDetection;
        }

        /// <summary>
        /// Sets the streaming threshold on the first root child: 0 for HIGH, 0.02 for MEDIUM, 0.1
        /// for LOW, so larger values go with the lower-quality labels. Nothing happens if that
        /// child is not a StreamingProject.
        /// </summary>
        private void performanceMenu_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripDropDownItem;
            var streamObject = enterpriseControl.GetBrowser().GetModel().GetRootObject().Children[0] as StreamingProject;
            if (streamObject == null || item == null)
                return;
            switch (item.Name)
            {
                case ("HIGH"):
                    streamObject.Threshold = 0.0f;
                    break;
                case ("MEDIUM"):
                    streamObject.Threshold = 0.02f;
                    break;
                case ("LOW"):
                    streamObject.Threshold = 0.1f;
                    break;
            }
        }

        private void imageMenu_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripDropDownItem item) || !item.Name.Equals("SAVE_TO_FILE", StringComparison.InvariantCulture))
                return;

            // The Microsoft.Win32 dialog's ShowDialog returns bool?, so only an explicit true
            // continues. The chosen path is lower-cased before the screenshot is written.
            var saveFileDialog1 = new Microsoft.Win32.SaveFileDialog
            {
                Title = Language.GetLang("LANG_SAVING_OF_IMAGE"),
                AddExtension = true,
                CheckFileExists = false,
                CheckPathExists = false,
                DefaultExt = "jpg",
                Filter = "JPEG images|*.jpg",
                FilterIndex = 1
            };

            var resultOk = saveFileDialog1.ShowDialog();
            if ((!resultOk.HasValue) || (!resultOk.Value)) return; //Nothing stored

            var fileNameSS = saveFileDialog1.FileName.ToLowerInvariant();

            enterpriseControl.TakeScreenshot(fileNameSS);
        }

        private void ShowCorruptInstallWarning()
        {
            // Shown from the constructor when the native viewer library cannot be loaded.
            MessageBox.Show("Failed to start Octaga 3D viewer - likely caused by a corrupt install. Please reinstall galteNix");
        }

        /// <summary>
        /// Every browser event first drops the building cache and isInitialized. Only a NewModel
        /// event whose first root child is an active StreamingProject turns the viewer back on: it
        /// sets threshold 0.02 (the MEDIUM menu value), hooks selection and switches to SPIN
        /// navigation. ViewerReady fires for every NewModel event.
        /// </summary>
        private void BrowserChanged(object sender, BrowserEventArgs args)
        {
            buildings = null;
            isInitialized = false;

            // After disposal, events only clear the state above and go no further.
            if (isDisposed)
            {
                return;
            }

            switch (args.EventType)
            {
                //This browser event is raised when a new model has been loaded.
                case BrowserEventType.NewModel:
                    var model = enterpriseControl.GetBrowser().GetModel();
                    var streamer = model.GetRootObject().Children[0] as StreamingProject;
                    if (streamer != null && streamer.IsActive)
                    {
                        enterpriseControl.SetMemoryCanUse(0);
                        streamer.Threshold = 0.02f;
                        var select = model.NavigationMode().SelectObject();

                        // Add selection events
                        select.BeforeSelect += BeforeSelect;
                        select.AfterSelect += AfterSelect;
                        NavigationObject.CurrentType = "SPIN";
                        isInitialized = true;
                    }
                    ViewerReady?.Invoke();
                    break;
                case BrowserEventType.FailedToLoadModel:
                    MessageBox.Show("Error loading model", "An error occurred when loading model");
                    break;
            }
        }

        private void BeforeSelect(object sender, ModelCancelEventArgs args)
        {
            // Gives the 3D control keyboard focus as soon as a selection begins.
            enterpriseControl.Focus();
        }

        private void AfterSelect(object sender, ModelEventArgs e)
        {
            // Forwards only selections of IfcProduct objects; deselections made inside ResetColor
            // are suppressed by suspendNotify.
            if (suspendNotify) return;

            var selected = e.ParametricObject as IfcProduct;
            if (selected == null) return;

            OnSelectedGuid?.Invoke(selected.Guid, selected.GetTypeName());
        }

        /// <summary>
        /// The attribute lets the catch below also receive corrupted-state exceptions, such as
        /// access violations, raised while the base form disposes its controls. Such errors are
        /// written to the console, and isDisposed is set either way so BrowserChanged ignores later
        /// events.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            try
            {
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            isDisposed = true;
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Set at the end of Dispose and checked first in BrowserChanged.
        /// </summary>
        private bool isDisposed;
        private ContextMenuStrip contextMenu;
        private EnterpriseControl enterpriseControl;



        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            contextMenu = new ContextMenuStrip(components);
            enterpriseControl = new EnterpriseControl();
            SuspendLayout();
            // 
            // enterpriseControl
            // 
            enterpriseControl.ContextMenuStrip = contextMenu;
            enterpriseControl.Dock = DockStyle.Fill;
            enterpriseControl.Location = new Point(0, 0);
            enterpriseControl.Name = "enterpriseControl";
            enterpriseControl.Size = new Size(492, 211);
            enterpriseControl.TabIndex = 0;
            enterpriseControl.Text = "enterpriseControl1";
            // 
            // contextMenu
            // 
            contextMenu.Name = "contextMenu";
            contextMenu.Size = new Size(61, 4);
            // 
            // OctagaViewerForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(492, 211);
            ControlBox = false;
            Controls.Add(enterpriseControl);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OctagaViewerForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.WindowsDefaultBounds;
            Text = "OctagaViewerForm";
            ResumeLayout(false);
        }

        #endregion

    }
}
