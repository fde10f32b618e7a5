namespace Desktop.Common
{
	/// <summary>
	/// Virtual-key codes for keys handled by name; VK_NONE means no key.
	/// </summary>
	public enum Win32KeyCodes
	{
		VK_NONE = 0,
		VK_TAB = 0x09,     // the TAB key
		VK_LEFT = 0x25,     // the left arrow key 
		VK_RIGHT = 0x27,    // the right arrow key 
		VK_UP = 0x26,       // the up arrow key 
		VK_DOWN = 0x28,     // the down arrow key 
	}
}
