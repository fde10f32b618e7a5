/// <summary>
/// The base of the text elements (edit, fixed text, multi-line): nType says which kind of text
/// the element shows, as each subclass reads it.
/// </summary>
public abstract class GUIElementAbstractText : GUIElement
{
	protected int nType;
}
