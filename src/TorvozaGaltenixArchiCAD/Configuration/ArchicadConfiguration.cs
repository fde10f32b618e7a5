using System;

namespace Torvoza.Galtenix.ArchiCAD.Configuration
{
    /// <summary>
    /// What ArchiCAD tells the add-in when it loads it: the bridge (011 Module1.InitializeAddOn)
    /// sets these before it hands over its model calls.
    /// </summary>
    public static class ArchicadConfiguration
    {
        /// <summary>ArchiCAD's main window, the native owner of the add-in's windows.</summary>
        public static IntPtr CurrentAcWindowHandle { get; set; }
    }
}
