/*
 * Builds a record dialog for a file record. A static helper creates the drawer and its binding
 * container before the base constructor runs, and both are passed to the base together with the
 * record and the read-only flag. Eight rows are always read-only text; only the description row
 * follows the flag.
 */
using VO;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.ProjectLibrary;

/// <summary>
/// The FilePropertiesDialog Component.<br/>
/// </summary>
public class FilePropertiesDialog : DynamicDrawerDBRecordDialog
{
	protected FileRecordListWindow oFileRecordListView;
	protected PushButton oSaveButton, oOpenButton;

	/// <summary>
	/// FilePropertiesDialog(oOwner, oProject, oFile, lReadOnly): shows a document's name, type,
	/// size, revision and who uploaded and updated it, and lets the user edit its description
	/// (read-only: nothing); OK saves the description.
	/// </summary>
	public FilePropertiesDialog(XSharp.__Usual oOwner, XSharp.__Usual oProject, XSharp.__Usual oFile, bool lReadOnly)
		: base(XSharp.__Usual.ToObject(oOwner), _Drawer((FileRecord)XSharp.__Usual.ToObject(oFile), lReadOnly, out GUIElementDBItemContainer oContainer), oContainer,
			(FileRecord)XSharp.__Usual.ToObject(oFile), Languages.Language.GetLang("LANG_PROPERTIES"), null, lReadOnly)
	{
	}

	/// <summary>
	/// Static because it runs inside the base-constructor argument list, before the instance
	/// exists. C# evaluates arguments left to right, so the out container is assigned before it is
	/// passed as the next argument.
	/// </summary>
	private static DynamicGUIDrawer _Drawer(FileRecord oFile, bool lReadOnly, out GUIElementDBItemContainer oContainer)
	{
		oContainer = new GUIElementDBItemContainer();
		DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
		// Each pair is {language key for the caption, record property shown}.
		foreach (var aField in new[] { new[] { "LANG_NAME", "Name" }, new[] { "LANG_TYPE", "TypeName" }, new[] { "LANG_SIZE", "SizeAsText" },
			new[] { "LANG_REVISION", "RevisionText" }, new[] { "LANG_UPLOADED", "Uploaded" }, new[] { "LANG_UPLOADED_BY", "UploadedBy" },
			new[] { "LANG_UPDATED", "Updated" }, new[] { "LANG_UPDATED_BY", "UpdatedBy" } })
		{
			oDrawer.Add(Languages.Language.GetLang(aField[0]), new XSharp.__Usual(oContainer.bindOnlyRead(new GUIElementText(new Dimension(250, 20)), new XSharp.__Symbol("TextValue"), new XSharp.__Symbol(aField[1]))));
		}
		GUIElementMultiLine oDescription = new GUIElementMultiLine(new XSharp.__Array(new XSharp.__Usual[] { 250, 4 }), 2);
		// In read-only mode the description is bound one way, so edits are not written back;
		// otherwise it is bound for editing.
		if (lReadOnly)
		{
			oContainer.bindOnlyRead(oDescription, new XSharp.__Symbol("TextValue"), new XSharp.__Symbol("Description"));
		}
		else
		{
			oContainer.bind(oDescription, new XSharp.__Symbol("TextValue"), new XSharp.__Symbol("Description"));
		}
		oDrawer.Add(Languages.Language.GetLang("LANG_DESCRIPTION"), new XSharp.__Usual(oDescription));
		return oDrawer;
	}
}
