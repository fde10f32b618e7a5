using VO;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ProjectLibrary;

/// <summary>
/// The FilePropertiesDialog Component.<br/>
/// </summary>
public class FilePropertiesDialog : DynamicDrawerDBRecordDialog
{
	/// <summary>
	/// Holds control references only; no behaviour is defined here.
	/// </summary>
	protected FileRecordListWindow oFileRecordListView;
	protected PushButton oSaveButton, oOpenButton;
}
