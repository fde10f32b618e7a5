/*
 * Declares what a desktop IFC viewer controller offers callers: coloring, highlighting and
 * filtering objects named by GUID strings, choosing view types and viewpoints, zooming, toggling
 * isolation and space visibility, and a readiness event typed by the viewer form's handler
 * delegate.
 */
using Integration.IfcViewer;
using System.Collections.Generic;
using System.Drawing;

namespace Desktop.Ifc
{
    public interface IIfcViewerNavigationHandler
    {
        event OctagaViewerForm.ViewerReadyHandler ViewerReady;

        IfcViewerNavigationHandler.ViewType CurrentViewType { get; }
        bool Isolate { get; set; }
        /// <summary>
        /// Getter only, so the dictionary reference cannot be replaced, but callers can still add
        /// or remove GUID-to-color entries.
        /// </summary>
        Dictionary<string, Color> MarkedObjects { get; }
        bool SpacesHidden { get; }

        void ClearHighlightedAndColoredObjects();
        void ColorObjects(Color color, IEnumerable<string> guids);
        void ReColorObjects();
        void Reset(IfcViewerNavigationHandler.ViewType resetViewType);
        void SetOnlyTheseObjectsHighlighted(IEnumerable<string> guids, IfcViewerNavigationHandler.HighlightMode mode);
        void SetViewPoint(IfcViewerNavigationHandler.ViewPoints point);
        void SetViewType(IfcViewerNavigationHandler.ViewType type, IEnumerable<string> filterGuids = null);
        void ShowOnly(IEnumerable<string> guids);
        void ToggleIsolate();
        void ToggleShowSpaces();
        void ZoomIn();
        void ZoomInClip();
        void ZoomInTop();
        void ZoomOut();
        void ZoomInTopOnColoredObjects();
    }
}
