using System;
using System.IO;
using System.Runtime;
using Infrastructure;

namespace Desktop.Common {
	public static class DesktopProfiler {
		///<summary>
		/// Sets the profile root to a per-user data directory and starts profiling. The directory is
		/// a folder in TEMP, or Local Application Data when that folder cannot be created.
		/// NOTE: Static methods are ok here because we want this to be easily injectable from simple desktop main methods.
		///</summary>
		public static void StartProfiling() {
			// Passing Create makes the fallback folder exist before it is handed to the profiler,
			// since it is only used when the TEMP folder fails.
			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
			string tempDir = Path.Combine(Path.GetTempPath(), GaltenixInfo.ApplicationName());
			try {
				Directory.CreateDirectory(tempDir);
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				// With a lot of traffic to TEMP, Directory.CreateDirectory may throw an IOException
				// when the application folder there was not created yet.
				tempDir = localAppData;
			}
			ProfileOptimization.SetProfileRoot(tempDir);
			ProfileOptimization.StartProfile(GaltenixInfo.ApplicationBuildName() + ".Profile");
		}
	}
}
