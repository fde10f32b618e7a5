/*
 * Chooses whether scroll bars hide when not needed or the vertical one always shows.
 */
using System.Windows;

public enum ScrollBarHelperStyle
{
	AutoHideScrollBars = 0,
	AlwaysShowVerticalScrollBar = 1
}
