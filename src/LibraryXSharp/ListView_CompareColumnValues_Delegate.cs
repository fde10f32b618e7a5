/// <summary>
/// Signature of the list view comparison callback: two item parameters and a control handle.
/// </summary>
public delegate int ListView_CompareColumnValues_Delegate(int lParam1, int lParam2, int lHandle);
