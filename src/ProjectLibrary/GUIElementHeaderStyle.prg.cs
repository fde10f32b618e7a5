/*
 * Selects between two header styles, stored as 0 and 1.
 */
using System.Windows;

public enum GUIElementHeaderStyle
{
	Header1 = 0,
	Header2 = 1
}
