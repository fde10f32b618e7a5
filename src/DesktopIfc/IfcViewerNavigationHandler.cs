/*
 * Drives the 3D viewer form for IFC models: it switches view types and view points, zooms on
 * objects, and tracks by GUID which objects are marked or colored. MarkedObjects holds the
 * highlighted GUIDs with MarkColor, and coloredObjects groups the other colored GUIDs by color.
 * Recoloring, isolation and the clearing methods read both collections, so the collections must
 * match what was sent to the viewer. Reset and ToggleIsolate fall back to SetViewType, which
 * records the view type only after a recognised type has been applied.
 */
using Infrastructure.Extensions;
using Integration.IfcViewer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Desktop.Ifc
{
    public class IfcViewerNavigationHandler : IIfcViewerNavigationHandler
    {
        #region Enums

        public enum ViewType
        {
            All = 0,
            Spaces = 1,
            SpaceDetails = 2,
            Storey = 3,
            Systems = 4,
        }
        /// <summary>
        /// What to highlight in 3d given an article.
        /// </summary>
        public enum HighlightMode
        {
            Mark,
        }

        public enum ViewPoints
        {
            Home,
            Perspective,
            Plan,
            SpaceDetail
        }
        #endregion

        #region Fields
        private readonly OctagaViewerForm viewer;
        private ViewType currentViewType;

        /// <summary>
        /// Maps each color to the GUIDs painted with it through ColorObjects. Duplicates are only
        /// prevented within one color, so a GUID can sit under several colors.
        /// </summary>
        private readonly Dictionary<System.Drawing.Color, System.Collections.Generic.IList<string>> coloredObjects = new Dictionary<Color, IList<string>>();

        /// <summary>
        /// Fully opaque (alpha 255). LightColor below has the same red, green and blue with alpha
        /// 51, and ColorObjects falls back to it.
        /// </summary>
        private static readonly Color MarkColor = Color.FromArgb(255, 241, 97, 38); //Red markering i Viewer

        private static readonly Color LightColor = Color.FromArgb(51, 241, 97, 38);

        /// <summary>
        /// Gray with alpha 51. It fades whole views and paints objects that are no longer marked or
        /// colored.
        /// </summary>
        private static readonly Color TransparentColor = Color.FromArgb(51, 147, 149, 152);
        #endregion

        #region Constructors and Destructors

        public IfcViewerNavigationHandler(OctagaViewerForm viewer)
        {
            this.viewer = viewer;
            MarkedObjects = new Dictionary<string, System.Drawing.Color>();
            this.viewer.ViewerReady += ViewerOnViewerReady;
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Adding or removing a handler goes straight to the viewer's own event, so this class
        /// holds no subscriber list.
        /// </summary>
        public event OctagaViewerForm.ViewerReadyHandler ViewerReady
        {
            add { viewer.ViewerReady += value; }
            remove { viewer.ViewerReady -= value; }
        }

        #endregion

        #region Public Properties
        public ViewType CurrentViewType
        {
            get { return currentViewType; }
        }

        public Dictionary<string, System.Drawing.Color> MarkedObjects
        {
            get;
        }

        /// <summary>
        /// Only ToggleShowSpaces changes this. SetViewType shows objects without updating it.
        /// </summary>
        public bool SpacesHidden
        {
            get; private set;
        }

        public bool Isolate
        {
            get; set;
        }

        private System.Collections.Generic.IEnumerable<String> ColoredObjects
        {
            get { return coloredObjects.Values.SelectMany(i => i); }
        }
        #endregion

        public void SetViewType(ViewType type, IEnumerable<string> filterGuids = null)
        {
            // The filter is copied to an array once. In All and Storey, a null or empty filter
            // leaves every object visible.
            var guids = filterGuids == null ? null : filterGuids.ToArray();
            switch(type)
            {
                case ViewType.All:
                    SetViewPoint(ViewPoints.Perspective);
                    viewer.ShowAllObjects();
                    viewer.ResetAllBuildingColors();
                    if(guids != null && guids.Any())
                    {
                        viewer.ShowOnlyObjects(guids);
                    }

                    break;
                case ViewType.Spaces:
                    SetViewPoint(ViewPoints.Perspective);
                    viewer.ShowOnlyInstancesOfClasses("IfcSpace");
                    viewer.ColorAllObjects(TransparentColor);
                    break;
                case ViewType.Systems:
                    SetViewPoint(ViewPoints.Perspective);
                    viewer.ShowAllObjects();
                    viewer.ColorAllObjects(TransparentColor);
                    break;
                case ViewType.SpaceDetails:
                    SetViewPoint(ViewPoints.SpaceDetail);
                    viewer.ShowAllObjects();
                    viewer.ResetAllBuildingColors();
                    // Looks at the first key in MarkedObjects in the mark color. With nothing
                    // marked, the view stays at the SpaceDetail view point.
                    if(MarkedObjects.Any())
                    {
                        viewer.LookAtObjectClipTop(MarkedObjects.Keys.FirstOrDefault(), MarkColor);
                    }
                    break;
                case ViewType.Storey:
                    SetViewPoint(ViewPoints.Plan);
                    viewer.ShowAllObjects();
                    viewer.ResetAllBuildingColors();
                    if(guids != null && guids.Any())
                    {
                        viewer.ShowOnlyObjects(guids);
                    }
                    // Coverings are hidden after the filter is applied, so they stay hidden even
                    // when their GUIDs are in the filter.
                    viewer.HideInstancesOfClasses("IfcCovering");
                    break;
                // Undefined enum values throw here, before currentViewType is changed.
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
            currentViewType = type;
        }

        public void SetViewPoint(ViewPoints point)
        {
            viewer.SetViewPoint(point.ToString());
        }

        public void ZoomInTop()
        {
            viewer.LookAtObjectsFromTop(MarkedObjects.Keys);
        }

        public void ZoomInTopOnColoredObjects()
        {
            viewer.LookAtObjectsFromTop(ColoredObjects);
        }

        public void ZoomIn()
        {
            viewer.LookAtObjects(MarkedObjects.Keys);
        }

        public void ZoomInClip()
        {
            if(MarkedObjects.Any())
            {
                // Unlike the SpaceDetails view type, this passes Color.Empty rather than
                // MarkColor, and uses only the first marked GUID.
                viewer.LookAtObjectClipTop(MarkedObjects.Keys.First(), Color.Empty);
            }
        }

        public void ZoomOut()
        {
            viewer.SetViewPoint(ViewPoints.Home.ToString());
        }

        /// <summary>
        /// Recolors everything. ClearHighlightedAndColoredObjects then paints the marked and
        /// colored GUIDs transparent and empties both collections. Last, the requested view type is
        /// applied without a filter.
        /// </summary>
        public void Reset(ViewType resetViewType)
        {
            viewer.ShowAllObjects();
            viewer.ResetAllBuildingColors();
            viewer.ColorAllObjects(TransparentColor);
            viewer.ColorObjects(MarkedObjects.Keys, MarkColor, false);
            ClearHighlightedAndColoredObjects();

            SetViewType(resetViewType);
        }

        public void ClearHighlightedAndColoredObjects()
        {
            // Both collections are read before they are cleared, so each tracked GUID is painted
            // transparent. Union drops the second copy of a GUID that is both marked and colored.
            viewer.ColorObjects(MarkedObjects.Keys.Union(ColoredObjects), TransparentColor, false);   //transparent - it is not in use again.
            MarkedObjects.Clear();
            coloredObjects.Clear();
        }

        public void SetOnlyTheseObjectsHighlighted(IEnumerable<string> guids, HighlightMode mode)
        {
            // Distinct is needed because MarkedObjects.Add below would throw on a duplicate GUID.
            var gloIds = guids.Distinct().ToList();

            // The marked objects get back the colors the viewer saved in OldColors, and that map
            // is then emptied.
            if(viewer.OldColors.Any())
            {
                foreach(var mark in MarkedObjects)
                {
                    var id = mark.Key;
                    if(viewer.OldColors.ContainsKey(id))
                    {
                        var oldColor = viewer.OldColors[id];
                        viewer.ColorObjects(new List<string>() { id }, oldColor, false);
                    }
                }
                viewer.OldColors.Clear();
            }

            // Reapplies every tracked color before the new marks are set. A previously marked GUID
            // that was also colored returns to its tracked color, while the new GUIDs end up in
            // MarkColor.
            ReColorObjects();
            viewer.ShowObjects(gloIds);
            viewer.ColorObjects(gloIds, MarkColor, false);
            MarkedObjects.Clear();
            gloIds.ForEach(g => MarkedObjects.Add(g, MarkColor));

            if(Isolate)
            {
                IsolateMarkedAndColored();
            }
        }

        public void ToggleShowSpaces()
        {
            if(SpacesHidden)
            {
                viewer.ShowInstancesOfClasses("IfcSpace");
            }
            else
            {
                viewer.HideInstancesOfClasses("IfcSpace");
            }
            SpacesHidden = !SpacesHidden;
        }

        public void ToggleIsolate()
        {
            // Turning isolation off shows everything and then calls Reset with the current view
            // type, which also clears all marks and colors.
            Isolate = !Isolate;
            if(Isolate)
            {
                IsolateMarkedAndColored();
            }
            else
            {
                viewer.ShowAllObjects();
                Reset(currentViewType);
            }
        }

        public void ColorObjects(Color color, IEnumerable<string> guids)
        {
            var gloIds = guids.AsList();
            // An empty sequence returns before anything is colored or tracked.
            if(gloIds.Empty())
            {
                return;
            }
            // default(Color), which equals Color.Empty, is replaced here, so a caller passing no
            // color gets LightColor and is tracked under it.
            if (color == default(Color))
                color = LightColor;
            viewer.ColorObjects(gloIds, color, false);

            if(coloredObjects.ContainsKey(color))
            {
                // An existing color's list gains only GUIDs not already in it. A new color stores
                // the list returned by AsList.
                coloredObjects[color].AddRangeUnique(gloIds);
            }
            else
            {
                coloredObjects.Add(color, gloIds);
            }
        }

        public void ReColorObjects()
        {
            foreach(var color in coloredObjects.Keys)
            {
                viewer.ColorObjects(coloredObjects[color], color, false);
            }
        }

        public void ShowOnly(IEnumerable<string> guids)
        {
            viewer.ShowOnlyObjects(guids.ToArray());
        }

        private void IsolateMarkedAndColored()
        {
            viewer.ShowOnlyObjects(MarkedObjects.Keys.Union(coloredObjects.Values.SelectMany(i => i)).ToArray());
        }
        #region Private Eventhandler

        private void ViewerOnViewerReady()
        {
            viewer.SetNavigationStyle(OctagaViewerForm.NavigationType.OrbitWithVerticalAxis);
        }
        #endregion
    }
}
