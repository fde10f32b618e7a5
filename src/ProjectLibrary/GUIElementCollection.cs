using System;
using System.Collections.Generic;
using Infrastructure;
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using XSharp;
using ProjectLibrary.Extensions;
using XSharp.Internal;
using VO;

/// <summary>
/// The GUIElementCollection class.
/// </summary>
public class GUIElementCollection
{
	/// <summary>
	/// Gets the gui elements.
	/// </summary>
    public virtual __Array GUIElements { 
        get { 
            var array = new __Array();
            foreach (var row in this.oGUIElements)
            {
                XSharp.RT.Functions.AAdd(array, row.ToVoArray());
            }
            return array;
        }
     }

    /// <summary>
    /// Gets or sets a value indicating whether multiple edit mode is active.
    /// </summary>
    public virtual bool MultipleEditMode { get; set; }
    private List<List<GUIElement>> oGUIElements;

    /// <sloasummary>
    /// Add elements to logic. (to disabled by)
    /// </sloasummary>
    public virtual bool _AddElementToLogic(uint dwRow, GUIElement oGUIElementToAdd, string[] aDisabledBy)
    {
        GUIElementLogical oGUIElementLogical;
        foreach (var oGUIElement in this.oGUIElements[((int) dwRow - 1)])
        {
            if (oGUIElement.IsInstanceOf(h._guielementlogical))
            {
                oGUIElementLogical = (GUIElementLogical) oGUIElement;
                // Stored field numbers are two-character zero-padded strings, so the referenced
                // numbers are padded first: "3" becomes "03". aDisabledBy must hold at least three
                // entries in the order field, group element, group.
                if (oGUIElementLogical.FieldNo == (aDisabledBy[0]).PadL(2, "0") && oGUIElementLogical.GroupElementNo == (aDisabledBy[1]).PadL(2, "0")
                    && oGUIElementLogical.GroupNo == (aDisabledBy[2]).PadL(2, "0"))
                {
                     oGUIElementLogical.AddChild(oGUIElementToAdd);
                     return true;
                }
            }
        }
        return false;
    }

    /// <sloasummary>
    /// Clear all elements.
    /// </sloasummary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void ClearAll(params __Usual[] a)
    {
        foreach (var row in this.oGUIElements)
        {
            foreach (var element in row)
            {
                element.Clear();
            }
        }
    }

    /// <summary>
    /// Gets GUIElement by passing a Control. If nothing is found, null is returned.
    /// </summary>
    public virtual GUIElement GetGUIElementFromControl(Control oCon)
    {
        foreach (var row in this.oGUIElements)
        {
            foreach (var element in row)
            {
                if(element.ContainsControl(oCon)) return element;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the row height.
    /// </summary>
    public virtual int GetRowHeight(uint nRow)
    {
        // Rows are numbered from 1; an index out of range is logged and gives height 0 rather than
        // raising.
        if (nRow < 1 || nRow > this.oGUIElements.Count)
        {
            Library_XSharp.Functions.DebugOutput("ERROR: wrong index given: " + nRow.AsString());
            return 0;
        }
        var nHeight = 0;
        foreach (var element in this.oGUIElements[((int) nRow - 1)])
        {
            // The row height is the height of its tallest element; an empty row gives 0.
            nHeight = ((int) XSharp.RT.Functions.Max(nHeight, element.Height));
        }
        return nHeight;
    }

    /// <summary>
    /// Inserts the gui elements row.
    /// </summary>
    public virtual void InsertGUIElementsRow(int nRowIndex, __Array aGUIElements)
    {
        // nRowIndex is 1-based, as in the other row methods; 1 inserts before the current first
        // row. An index outside 1 to Count + 1 raises from List.Insert.
        this.oGUIElements.Insert(nRowIndex - 1, aGUIElements.ToDotNetArray().ObjectArrayToList<GUIElement>());
    }

    /// <summary>
    /// Removes the gui elements row.
    /// </summary>
    public virtual void RemoveGUIElementsRow(int nRowIndex)
    {
        // nRowIndex is 1-based; an index outside 1 to Count raises from List.RemoveAt.
        this.oGUIElements.RemoveAt(nRowIndex - 1);
    }

	/// <summary>
	/// Gets the gui elements flat, but no fixed text and potentially filters empty values.
	/// </summary>
	public virtual __Array GetGUIElementsFlatNoFixedText(bool lIncludeEmpty)
	{
		//lIncludeEmpty...if false, empty values are filtered out
		var aGUIElements = new __Array();

		foreach(var element in this.oGUIElements)
		{
			foreach(var oGUIElement in element)
			{
				if(!oGUIElement.IsInstanceOf(h._guielementfixedtext)) //filter out fixed texts
				{
					// When lIncludeEmpty is false, elements whose value counts as empty are left
					// out.
					if(lIncludeEmpty || (!lIncludeEmpty && !oGUIElement.Value.Empty()))
                    {
						aGUIElements.AAdd(oGUIElement);
					}
				}
			}
		}

		return aGUIElements;
	}

    public GUIElementCollection(__Array aGUIElements)
    {
        this.oGUIElements = new List<List<GUIElement>>();
        // aGUIElements must be an array of row arrays, each holding GUIElement objects; rows and
        // their element order are kept as given.
        for (int i = 1; i <= aGUIElements.ALen(); i++)
        {
            var len = ((__Array)aGUIElements[i - 1]).ALen();
            var oNewList = new List<GUIElement>();
            for (int j = 1; j <= len; j++)
            {
                oNewList.Add((GUIElement)__Usual.ToObject(((__Array)aGUIElements[i - 1])[j - 1]));
            }
            this.oGUIElements.Add(oNewList);
        }
    }
	
	/// <sloasummary>
	/// Loads the elements from dynamic field data.
	/// </sloasummary>
	public virtual bool LoadFromDynamicFieldData(__Array aData)
	{
        bool lReturn = true;
		for(int i = 1, n = (int) aData.ALen(); i <= n; i++)
		{
			var oFD = (DynamicFieldData)__Usual.ToObject(aData[i - 1]);
			// Every entry is still tried after a failure; the result is false if any entry found
			// no matching element.
			if(!LoadFromDynamicFieldData(oFD)) 
				lReturn = false;
		}

        return lReturn;
	}

    /// <sloasummary>
    /// Loads the matching element from dynamic field data.
    /// </sloasummary>
    private bool LoadFromDynamicFieldData(DynamicFieldData oFD)
    {
		// Returns false at once when there are no rows or the field data is empty, so the caller's
		// overall result becomes false.
		if(this.oGUIElements.Empty() || oFD.Empty())
			return false;

        foreach (var row in this.oGUIElements)
        {
            foreach (var element in row)
            {
                // All four keys must match; only the first matching element is loaded, later
                // duplicates are not.
                if(element.FlagNo == oFD.FlagNo && element.GroupNo == oFD.GroupNo
				    && element.GroupElementNo == oFD.GroupElementNo && element.FieldNo == oFD.FieldNo)
                {
                    element.Load(oFD);
                    return true;
                }
            }
        }
        return false;
    }

    public virtual void SaveToManager(FieldDataManager oFieldDataManager)
    {
        // In multiple edit mode only rows whose checkbox is set are saved; otherwise every element
        // saves the value it loaded.
        if (MultipleEditMode)
            SaveToManagerMultipleMode(oFieldDataManager);
        else
            SaveToManagerFromLoaded(oFieldDataManager);
    }

    /// <summary>
    /// Saves to manager from loaded.
    /// </summary>
    private void SaveToManagerFromLoaded(FieldDataManager oFieldDataManager)
    {
        foreach (var row in this.oGUIElements)
        {
            foreach (var element in row)
            {
                element.SaveValueToManager(oFieldDataManager);
            }
        }
    }

    /// <summary>
    /// Saves to manager multiple mode.
    /// </summary>
    private void SaveToManagerMultipleMode(FieldDataManager oFieldDataManager)
    {
      	//All "changed" elements reside in first column of each row
        foreach (var row in this.oGUIElements)
        {
            if(row.Count > 0)
            {
                var element = row[0];
                if (element.GetType() == typeof(GUIElementLogical))
                {
                    var oGUIElementLogical = (GUIElementLogical) element;
                    // In multiple edit mode the first element of a row is the "changed" checkbox;
                    // only a checked one causes the rest of the row to be written, otherwise the
                    // row's values are left untouched.
                    if ((bool) oGUIElementLogical.Value)
                    {
                        var aOtherElements = new List<GUIElement>();

                        //save all other elements in row as well 
                        foreach (var oGUIElement in row)
                        {
                            // An element can appear both in the row and as a child of a checkbox
                            // in the row, so the Contains checks keep each element from being
                            // saved twice.
                            if (oGUIElement != element && !aOtherElements.Contains(oGUIElement))
                            {
                                aOtherElements.Add(oGUIElement);

                                if (oGUIElement.GetType() == typeof(GUIElementLogical))
                                {
                                    var oChildGUIELogical = (GUIElementLogical) oGUIElement;

                                    //and their potential child elements from another column
                                    var nNumOfChilds = ((__Array)oChildGUIELogical.ChildrenElementsEnabledAndDisabled).ALen();
                                    for (int i = 1; i <= nNumOfChilds; i++)
                                    {
                                        var oChildGUIElement = (GUIElement)__Usual.ToObject(((__Array)oChildGUIELogical.ChildrenElementsEnabledAndDisabled)[i - 1]);
                                        if(!aOtherElements.Contains(oChildGUIElement))
                                            aOtherElements.Add(oChildGUIElement);
                                    }
                                }
                            }
                        }
                        foreach (var oGUIElement in aOtherElements)
                        {
                            // These elements were never loaded from stored data, so they use the
                            // not-loaded save path rather than SaveValueToManager.
                            oGUIElement.SaveValueToManagerNotLoaded(oFieldDataManager);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the default values of all elements.
    /// </summary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void SetDefaultValues(params __Usual[] a)
    {
        foreach (var row in this.oGUIElements)
        {
            foreach(var element in row)
            {
                element.SetDefaultVal();
            }
        }
    }

    /// <sloasummary>
    /// Sets the first tab control.
    /// </sloasummary>
    [ClipperCallingConvention(new string[] { })]
    public virtual void SetFirstTabControl(params __Usual[] a)
    {
        // Focus goes to the first row that has an element other than fixed text; rows holding only
        // fixed text are skipped.
        for (int nRow = 1; nRow <= this.oGUIElements.Count; nRow++)
        {
            if(this.SetRowFocus(((uint) nRow)))
                return;
        }
    }

    /// <sloasummary>
    /// Sets the method result.
    /// </sloasummary>
    public virtual void SetMethodResult(__Symbol symName, string cText, object oValue)
    {
        GUIElementButton oGUIElementButton;
        foreach (var row in this.oGUIElements)
        {
            foreach (var element in row)
            {
                if (element.IsInstanceOfUsual(h._guielementbutton))
                {
                    oGUIElementButton = (GUIElementButton)element;
                    // Only the first button whose hyperlabel name matches gets the result.
                    if (oGUIElementButton.HyperLabel.NameSym == (__Usual)symName)
                    {
                        oGUIElementButton.SetMethodResult(cText, oValue);
                        return;
                    }
                }
            }
        }
    }

    /// <sloasummary>
    /// Sets the collection to read only.
    /// </sloasummary>
    public virtual void SetReadOnly(bool lValue)
    {
        foreach (var row in this.oGUIElements)
        {
            foreach (var element in row)
            {
                element.SetReadOnly(lValue);
            }
        }
    }

    /// <sloasummary>
    /// Sets the tab control for a row.
    /// </sloasummary>
    public virtual bool SetRowFocus(uint nRow)
    {
        // nRow is 1-based; an out-of-range row is logged and reports false so the caller can try
        // another row.
        if (nRow <= 0 || nRow > this.oGUIElements.Count)
        {
            Library_XSharp.Functions.DebugOutput("WARNING: Wrong index");
            return false;
        }
        foreach (var element in this.oGUIElements[((int) nRow - 1)])
        {
            if (!element.IsInstanceOfUsual(h._guielementfixedtext))
            {
                element.SetFocus();
                return true;
            }
        }
        return false;
    }

    /// <sloasummary>
    /// Updates the enable disable by controls.
    /// </sloasummary>
	[ClipperCallingConvention(new string[] { })]
    public virtual void UpdateEnableDisableByControls(params __Usual[] a)
    {
        var nRowCnt = (uint) this.oGUIElements.Count;
        uint nRow = 0;
        foreach (var row in this.oGUIElements)
        {
			nRow++;
            foreach (var element in row)
            {
				if(element.IsInstanceOf(h._guielementfixedtext))
					continue;
				var oFieldCache = element.FieldCache;
				// Elements without field cache data or without an enable/disable reference are not
				// linked to any checkbox.
				if(oFieldCache.Empty())
					continue;
				var aEnabledDisabledBy = oFieldCache.EnabledDisabledBy;
				if(aEnabledDisabledBy == null || aEnabledDisabledBy.Length == 0)
					continue;
				// The enabling checkbox is looked for in the element's own row first; only if none
				// matches is every row scanned, and the first match wins.
				if (this._AddElementToLogic(nRow, element, aEnabledDisabledBy))
					continue;
				
                // An element whose enabling checkbox is found in no row gets no parent and stays
                // independent of any checkbox.
                for (uint nLogicalRow = 1; nLogicalRow <= nRowCnt; nLogicalRow++)
                {
                    if (this._AddElementToLogic(nLogicalRow, element, aEnabledDisabledBy))
                        break;
                }
            }
        }

        // This step must run after the loop above, so elements that already have an enabling
        // checkbox are skipped here and keep that parent.
        if (MultipleEditMode)
        {
			//We need to create parent/child relationships for all elements. When we manually save a control (multiple edit mode)
			//gui elements will not call it's parent's (logical gui element) save method to handle parent/child relationships.
			//only elements that are loaded (multiple edit mode: elements in first column) will be saved.

			GUIElement oGUIElementParent;

			foreach(var row in this.oGUIElements)
			{
				if(row.Count > 0)
				{
					oGUIElementParent = row[0];
					if (oGUIElementParent.GetType() == typeof(GUIElementLogical))
					{
						var oGUIElementLogicalParent = (GUIElementLogical) oGUIElementParent;
            			foreach (var oGUIElement in row) //in multiple edit mode, all elements in row have been written to the db as one
            			{
                			if (oGUIElement != oGUIElementParent)
            				{
								if(oGUIElement.FieldCache.Empty() || oGUIElement.FieldCache.EnabledDisabledBy == null 
									|| oGUIElement.FieldCache.EnabledDisabledBy.Length == 0)
								{
									// The first-column checkbox becomes the parent of every other
									// row element that has no enabling checkbox of its own.
									oGUIElementLogicalParent.AddChild(oGUIElement);
								} //if logical element: if all child elements are saved in all columns, everything is handled correctly
							} //if
						} //foreach
					} //if
				} // if
			} // foreach
        } //if
    }
} //class
