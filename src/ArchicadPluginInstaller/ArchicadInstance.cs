namespace ArchicadPluginInstaller
{
	/// <summary>
	/// One Archicad installation: its registry name, version and folders. Without an Add-On
	/// folder it is invalid and AddOnFolderError says what was searched.
	/// </summary>
	public sealed class ArchicadInstance
	{
		public ArchicadInstance(string fullName, string version, string homeFolderPath, string addOnFolderPath, string addOnFolderError)
		{
			FullName = fullName;
			Version = version;
			HomeFolderPath = homeFolderPath;
			AddOnFolderPath = addOnFolderPath;
			AddOnFolderError = addOnFolderError;
		}

		public string FullName { get; }
		public string Version { get; }
		public string HomeFolderPath { get; }
		public string AddOnFolderPath { get; }
		public string AddOnFolderError { get; }
		public bool IsValid => AddOnFolderPath != null;
	}
}
