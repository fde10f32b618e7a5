/*
 * Tracks the generation of a viewer model file: Create pairs a status with a path in a read-only
 * object and publishes it as the static Current, which is shared by all callers. An enum lists the
 * statuses, and an interface wraps running an action.
 */
using System;

namespace Integration.Ifc
{
    public class ViewerModelFileGeneration
    {
        protected ViewerModelFileGeneration(ViewerModelFileGenerationStatus status, string path)
        {
            Status = status;
            ViewerModelPath = path;
        }

        public static ViewerModelFileGeneration Current { get; set; }

        public ViewerModelFileGenerationStatus Status { get; }

        public string ViewerModelPath { get; }

        /// <summary>
        /// Each call replaces Current, so the latest call's status and path are the ones published.
        /// </summary>
        public static ViewerModelFileGeneration Create(ViewerModelFileGenerationStatus status, string path)
        {
            Current = new ViewerModelFileGeneration(status, path);
            return Current;
        }
    }

    public interface IIfcExceptionHandler
    {
        void UsingIfcExceptionHandler(Action action);
    }

    public enum ViewerModelFileGenerationStatus
    {
        Invalid,
        Checking,
        Generating,
        Downloading,
        Valid,
        PermissionDenied
    }
}
