using XSharp;

/// <summary>
/// The symbols ProjectLibrary (013) and the base library (021) name through h, beside those of
/// 030's part of the class: one shared __Symbol per command, method or class name, its field
/// named by an underscore and the lower-case symbol text.
/// </summary>
internal static partial class h
{
	internal static readonly __Symbol _buttonsave = new __Symbol("BUTTONSAVE");
	internal static readonly __Symbol _buttonsavechangelist = new __Symbol("BUTTONSAVECHANGELIST");
	internal static readonly __Symbol _buttonsavenote = new __Symbol("BUTTONSAVENOTE");
	internal static readonly __Symbol _changelist = new __Symbol("CHANGELIST");
	internal static readonly __Symbol _checked = new __Symbol("CHECKED");
	internal static readonly __Symbol _choose = new __Symbol("CHOOSE");
	internal static readonly __Symbol _dbitem = new __Symbol("DBITEM");
	internal static readonly __Symbol _dbitemdetailwindow = new __Symbol("DBITEMDETAILWINDOW");
	internal static readonly __Symbol _detail = new __Symbol("DETAIL");
	internal static readonly __Symbol _drawcontrols = new __Symbol("DRAWCONTROLS");
	internal static readonly __Symbol _dynamicflagwindow = new __Symbol("DYNAMICFLAGWINDOW");
	internal static readonly __Symbol _flagmarked = new __Symbol("FLAGMARKED");
	internal static readonly __Symbol _getlistitemdesc = new __Symbol("GETLISTITEMDESC");
	internal static readonly __Symbol _guielementabstracttext = new __Symbol("GUIELEMENTABSTRACTTEXT");
	internal static readonly __Symbol _guielementbutton = new __Symbol("GUIELEMENTBUTTON");
	internal static readonly __Symbol _guielementfixedtext = new __Symbol("GUIELEMENTFIXEDTEXT");
	internal static readonly __Symbol _guielementlogical = new __Symbol("GUIELEMENTLOGICAL");
	internal static readonly __Symbol _guielementnumeric = new __Symbol("GUIELEMENTNUMERIC");
	internal static readonly __Symbol _item = new __Symbol("ITEM");
	internal static readonly __Symbol _levelitemdbitemwrapper = new __Symbol("LEVELITEMDBITEMWRAPPER");
	internal static readonly __Symbol _load = new __Symbol("LOAD");
	internal static readonly __Symbol _mousemovecontrolenter = new __Symbol("MOUSEMOVECONTROLENTER");
	internal static readonly __Symbol _noivarget = new __Symbol("NOIVARGET");
	internal static readonly __Symbol _removegec = new __Symbol("REMOVEGEC");
	internal static readonly __Symbol _search = new __Symbol("SEARCH");
	internal static readonly __Symbol _searchband = new __Symbol("SEARCHBAND");
	internal static readonly __Symbol _selectedcontrolchanged = new __Symbol("SELECTEDCONTROLCHANGED");
	internal static readonly __Symbol _setfirsttabcontrol = new __Symbol("SETFIRSTTABCONTROL");
	internal static readonly __Symbol _tabpagechangingto = new __Symbol("TABPAGECHANGINGTO");
	internal static readonly __Symbol _textvalue = new __Symbol("TEXTVALUE");
	internal static readonly __Symbol _update = new __Symbol("UPDATE");
	internal static readonly __Symbol _value = new __Symbol("VALUE");
}
