/*
 * Fills a tree control with a project's field metadata from a WindowCache, arranged as flags, then
 * groups and group elements, then fields. BuildTreeView clears the tree and adds a root, then
 * _BuildFlag adds a bold node for each flag, and _BuildGroupElement adds field nodes under it by
 * looking up the flag's name symbol. With build-by-type on, fields are also gathered under a
 * second root, one node per label. Subclasses choose the cache, and most of them build the tree in
 * their constructors. Double-clicks and selection changes are forwarded to the owner window.
 */
using Torvoza.Galtenix.ProjectLibrary;
using System;
using System.Collections.Generic;
using XSharp;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;
using Library_XSharp;
using RtFunctions = XSharp.RT.Functions;
using LibFunctions = Library_XSharp.Functions;

/// <summary>
/// Bundles an import attribute with the check box and text field that show it, so the three can be
/// passed and handled together.
/// </summary>
public class ExcelImportAttribute
{
// Properties
public virtual Torvoza.Galtenix.Classes.ImportAttribute Attribute { get; set; }
public virtual GUIElementLogical CheckBox { get; set; }
public virtual GUIElementText TextField { get; set; }

public ExcelImportAttribute(Torvoza.Galtenix.Classes.ImportAttribute oAttribute, GUIElementLogical oGEL, GUIElementText oGET)
    {
    Attribute = oAttribute;
    CheckBox = oGEL;
    TextField = oGET;
    return;
    }
}
/// <summary>
/// Uses the project's article type cache, with build-by-type off and no filter, and builds the tree
/// as soon as it is constructed.
/// </summary>
public class ArticleFieldTreeWindow : FieldTreeWindow
{
    public ArticleFieldTreeWindow(VO.Window oOwner,Project oProject,VO.Point oPoint,VO.Dimension oDimension) : base(oOwner,oProject,oPoint,oDimension,oProject.ArticleTypeWindowCache) {
        BuildTreeView();
    }
}
/// <summary>
/// Same as ArticleFieldTreeWindow but reads the article instance cache.
/// </summary>
public class OccurrenceFieldTreeWindow : FieldTreeWindow
{
    public OccurrenceFieldTreeWindow(VO.Window oOwner,Project oProject,VO.Point oPoint,VO.Dimension oDimension) : base(oOwner,oProject,oPoint,oDimension,oProject.ArticleInstanceWindowCache) {
        BuildTreeView();
    }
}
public partial class FieldTreeWindow : TreeWindow
{
protected Project oProject;
protected WindowCache oCache;
/// <summary>
/// Holds a logical; when true, _BuildRoot adds the "_BYNAME" root and _BuildGroupElement adds a
/// node for each label under it.
/// </summary>
protected __Usual lBuildByType;
/// <summary>
/// An empty filter means every flag and group element is included.
/// </summary>
protected DynamicCacheFilter oDynamicCacheFilter;
protected bool lNotifySelectionChanged;
/// <summary>
/// Init sets this to true, so GUI fields are hidden unless a subclass sets SkipGuiFields to false
/// before the tree is built.
/// </summary>
private bool lSkipGuiFields;
public virtual  bool SkipGuiFields
     { 
         set 
         {
             lSkipGuiFields = value;
         } 
     }
/// <summary>
/// Sends ChooseField1 to the owner with no arguments; the item that was clicked is not passed.
/// </summary>
public override  __Usual TreeViewMouseButtonDoubleClick(params __Usual[] args)
    {
    RtFunctions.Send(Owner, "ChooseField1");
    return __Usual._NIL;
    }

/// <summary>
/// Takes the event from the first argument, or NIL if none was given; the base class handles it
/// first, then the owner is told only when NotifySelectionChanged was set.
/// </summary>
public override  __Usual TreeViewSelectionChanged(params __Usual[] args)
    {
    __Usual oE = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
    
        base.TreeViewSelectionChanged(oE);
        if (lNotifySelectionChanged)
        {
            RtFunctions.Send(Owner, RtFunctions.String2Symbol("TREEVIEWSELECTIONCHANGED"), oE);
        }
        return __Usual._NIL;
    }
/// <summary>
/// Write-only; it is false by default, so the owner gets no selection events until this is set.
/// </summary>
public virtual  bool NotifySelectionChanged
     { 
         set 
         {
             lNotifySelectionChanged = value;
         } 
     }
/// <summary>
/// The flag node is named by its flag number, so field or element nodes can later attach under it
/// through String2Symbol(FlagNo). The filter is then checked for each group element, not for each
/// group.
/// </summary>
public virtual  void _BuildFlag(FlagCache oFC,__Symbol symParentItem)
    {
        VO.TreeViewItem oTVI;
        oTVI = new VO.TreeViewItem();
        oTVI.Bold = true;
        oTVI.NameSym = RtFunctions.String2Symbol(oFC.FlagNo);
        oTVI.Value = oFC.FlagNo;
        oTVI.TextValue = oFC.Name;
        oTVI.ImageIndex = 1;
        oTVI.SelectedImageIndex = 1;
        oTVI.StateImageIndex = 3;
        oTreeView.AddItem(symParentItem, oTVI);
        foreach (GroupCache oGroupCache in oFC.Groups)
        {
            foreach (GroupElementCache oGEC in oGroupCache.GroupElements)
            {
                if (RtFunctions.Empty(oDynamicCacheFilter) || oDynamicCacheFilter.Include(oGEC))
                {
                    _BuildGroupElement(oGEC);
                }
            }
        }
    }

/// <summary>
/// Adds one node for each included field under the node of its flag, not under a group node. The
/// node's name joins the flag, group, element and field numbers, and its Value holds the FieldCache
/// itself.
/// </summary>
public virtual  void _BuildGroupElement(GroupElementCache oGEC)
    {
        VO.TreeViewItem oTVI, oTVI2;
        __Symbol symGroup, symLabel;
        FlagCache oFC;
        GroupCache oGroupCache;
        string cLabelWithPostfix;

        cLabelWithPostfix = "";
        if (RtFunctions.Empty(oGEC))
        {
            return;
        }
        oGroupCache = oGEC.Group;
        oFC = oGroupCache.Flag;
        foreach (FieldCache oFieldCache in oGEC.Fields)
        {
            if (IncludeThisField(oFieldCache))
            {
                oTVI = new VO.TreeViewItem();
                symGroup = RtFunctions.String2Symbol(oFC.FlagNo);
                oTVI.NameSym = RtFunctions.String2Symbol(oFC.FlagNo+oGroupCache.GroupNo+oGEC.GroupElementNo+oFieldCache.FieldNo);
                oTVI.Bold = false;
                oTVI.Value = new __Usual(oFieldCache);
                oTVI.TextValue = oFieldCache.FieldGroupName;
                oTVI.ImageIndex = 1;
                oTVI.SelectedImageIndex = 1;
                oTVI.StateImageIndex = 3;
                oTreeView.AddItem(symGroup,oTVI);
                if (lBuildByType)
                {
                    // The first field with a given label creates a node named after that label
                    // under "_BYNAME", with a one-element array as its Value. Any later field with
                    // the same label is appended to that array, so the label node's Value gathers
                    // every field item that shares the label.
                    cLabelWithPostfix = oFieldCache.LabelWithPostfix;
                    symLabel = RtFunctions.String2Symbol(cLabelWithPostfix);
                    oTVI2 = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetItemAttributes(symLabel));
                    if (!RtFunctions.Empty(oTVI2))
                    {
                        RtFunctions.AAdd((__Array)__Usual.ToObject(oTVI2.Value),oTVI);
                    }
                    else
                    {
                        oTVI2 = new VO.TreeViewItem();
                        symGroup = RtFunctions.String2Symbol("_BYNAME");
                        oTVI2.NameSym = symLabel;
                        oTVI2.Bold = false;
                        oTVI2.Value = new __Array(new __Usual[] { oTVI });
                        oTVI2.TextValue = cLabelWithPostfix;
                        oTVI2.ImageIndex = 1;
                        oTVI2.SelectedImageIndex = 1;
                        oTVI2.StateImageIndex = 3;
                        oTreeView.AddItem(symGroup,oTVI2);
                    }
                }
            }
        }
    }

/// <summary>
/// Returns false after showing an error box when there is no cache, and BuildTreeView then stops.
/// Otherwise it first deletes any existing items, so building again doesn't duplicate nodes.
/// </summary>
public virtual  bool _BuildRoot(__Symbol symName)
    {
        VO.TreeViewItem oTVI;
        __Symbol symRoot;

        if (RtFunctions.Empty(oCache))
        {
            LibFunctions.ErrorMsgBox("Ingen spesifikasjon","Det er ingen data for denne spesifikasjonsbegrenningen."+"\r\n"+"Dette kan være fordi du ikke har rettigheter til denne delen",this);
            return false;
        }
        
        if (oTreeView.ItemCount > 0)
        {
            oTreeView.DeleteAll();
        }
        
        // Add root entry
        oTVI = new VO.TreeViewItem();
        symRoot = RtFunctions.String2Symbol("_ROOT");
        oTVI.NameSym = symName;
        // The root's Value is the cache type, unlike flag nodes, which hold a flag number.
        oTVI.Value = oCache.Type;
        oTVI.ImageIndex = 0;
        oTVI.StateImageIndex = 0;
        oTVI.SelectedImageIndex = 0;
        oTreeView.AddItem(symRoot,oTVI);
        
        // Add root entry for "View by type"
        if (lBuildByType)
        {
            oTVI = new VO.TreeViewItem();
            symRoot = RtFunctions.String2Symbol("_ROOT");
            oTVI.NameSym = RtFunctions.String2Symbol("_BYNAME");
            oTVI.Value = "Type/Navn";
            oTVI.ImageIndex = 0;
            oTVI.StateImageIndex = 0;
            oTVI.SelectedImageIndex = 0;
            oTreeView.AddItem(symRoot,oTVI);
        }
        
        return true;
    }

/// <summary>
/// The root is named "_NULL", and flags passing the filter become its children. The seven-argument
/// constructor doesn't call this, so subclasses must call it once the fields are set.
/// </summary>
public virtual  void BuildTreeView()
    {
        __Symbol symName;
        
        symName = RtFunctions.String2Symbol("_NULL");

        if (! _BuildRoot(symName))
        {
            return;
        }

        foreach (FlagCache oFC in oCache.Flags)
        {
            if (RtFunctions.Empty(oDynamicCacheFilter) || oDynamicCacheFilter.Include(oFC))
            {
                _BuildFlag(oFC,symName);
            }
        }
         
        oTreeView.Expand(symName);
    }

/// <summary>
/// Returns false only for GUI fields while skipping is on; every other field is kept.
/// </summary>
public virtual  bool IncludeThisField(FieldCache oFiC)
    {
        if (lSkipGuiFields)
        {
            if (oFiC.IsGui)
            {
                return false;
            }
        }
        return true;
    }

/// <summary>
/// Leaves every field at its default; with no cache, _BuildRoot would report that there is no data.
/// </summary>
public FieldTreeWindow()
    {
    }

/// <summary>
/// Delegates with build-by-type off and no filter.
/// </summary>
public FieldTreeWindow(VO.Window oOwner,Project oProject,VO.Point oPoint,VO.Dimension oDimension,WindowCache oCache) : this(oOwner,oProject,oPoint,oDimension,oCache,false,null)
    {
    }

/// <summary>
/// Only stores state through Init; no tree is built here.
/// </summary>
public FieldTreeWindow(VO.Window oOwner,Project oProject,VO.Point oPoint,VO.Dimension oDimension,WindowCache oCache,bool lBuildByType,DynamicCacheFilter oDynamicCacheFilter) : base(oOwner,oPoint,oDimension)
    {
    Init(oProject,oPoint,oDimension,oCache,lBuildByType,oDynamicCacheFilter);
    }

private  void Init(Project oProject,VO.Point oPoint,VO.Dimension oDimension,WindowCache oCache,bool lBuildByType,DynamicCacheFilter oDynamicCacheFilter)
    {
    this.oProject = oProject;
    this.oCache = oCache;
    
    this.lBuildByType = lBuildByType;
    this.oDynamicCacheFilter = oDynamicCacheFilter;

    this.lSkipGuiFields = true;

    return;
    }
}
/// <summary>
/// Shows one node per group element instead of per field, and its constructor doesn't build the
/// tree.
/// </summary>
public class GroupElementTreeWindow : FieldTreeWindow
{
    public override  void _BuildGroupElement(GroupElementCache oGEC)
    {
        VO.TreeViewItem oTVI;
        __Symbol symGroup;
        FlagCache oFC;
        GroupCache oGroupCache;
        
        if (RtFunctions.Empty(oGEC))
        {
            return;
        }
        oGroupCache = oGEC.Group;
        oFC = oGroupCache.Flag;
        
        // Check if there is any of the field that are going to be included
        bool lEmpty = true;
        // An element gets a node only if at least one of its fields would be included; with GUI
        // fields allowed, that is any element with one or more fields.
        foreach (FieldCache oFieldCache in oGEC.Fields)
        {
            if (IncludeThisField(oFieldCache))
            {
                lEmpty = false;
                break;
            }
        }
        
        // Add group element to treeview
        if (! lEmpty)
        {
            oTVI = new VO.TreeViewItem();
            symGroup = RtFunctions.String2Symbol(oFC.FlagNo);
            oTVI.NameSym = RtFunctions.String2Symbol(oFC.FlagNo+oGroupCache.GroupNo+oGEC.GroupElementNo);
            oTVI.Bold = false;
            oTVI.Value = new __Usual(oGEC);
            // Joins the two labels with " - " only when both are non-empty, e.g. "Motor" and
            // "Data" give "Motor - Data", while "Motor" and an empty label give "Motor".
            oTVI.TextValue = oGroupCache.Label+(RtFunctions.Empty(oGroupCache.Label) || RtFunctions.Empty(oGEC.Label) ? "" : " - ")+oGEC.Label;
            oTVI.ImageIndex = 1;
            oTVI.SelectedImageIndex = 1;
            oTVI.StateImageIndex = 3;
            oTreeView.AddItem(symGroup,oTVI);
        }
    }

    public GroupElementTreeWindow(VO.Window oOwner,Project oProject,VO.Point oPoint,VO.Dimension oDimension,WindowCache oCache) : base(oOwner,oProject,oPoint,oDimension,oCache)
    {
        // Overrides the default set by Init, so GUI fields count toward showing an element.
        this.SkipGuiFields = false;
        
        return;
    }
}
public partial class MidafenFieldTreeWindow : FieldTreeWindow
{
/// <summary>
/// Chooses which flags are built, by matching each flag's Placement; "spec_only" builds only the
/// flags placed as "spec".
/// </summary>
protected string cPlacementType;
/// <summary>
/// When non-empty, only this one flag is built and placement is ignored.
/// </summary>
protected string cOnlyFlagNo;
    public MidafenFieldTreeWindow(VO.Window oOwner,Project oProject,VO.Point oPoint,VO.Dimension oDimension,DynamicCacheFilter oDynamicCacheFilter,string cPlacementType,string cOnlyFlagNo) : base(oOwner,oProject,oPoint,oDimension,oProject.MidafenWindowCache,false,oDynamicCacheFilter)
    {
        this.cPlacementType = cPlacementType;
        this.cOnlyFlagNo = cOnlyFlagNo;
        BuildTreeView();
    }
    /// <summary>
    /// Unlike the base method, this doesn't filter at the flag level; the filter still acts on
    /// group elements inside _BuildFlag.
    /// </summary>
    public override  void BuildTreeView()
    {
        FlagCache oFC;
        __Symbol symName, symParent;
        VO.TreeViewItem oTVI;
        
        symName = RtFunctions.String2Symbol("_NULL");
        
        if (! _BuildRoot(symName))
        {
            return;
        }
        
        IList<FlagCache> aSystemTypes = new List<FlagCache>();
        
        symParent = default(__Symbol);
        __Array aFlags = new __Array(new __Usual[0]);
        if (! RtFunctions.Empty(cOnlyFlagNo))
        {
            // A missing flag is only written to debug output, which leaves a tree holding just the
            // root.
            oFC = oCache.GetFlag(cOnlyFlagNo);
            if (RtFunctions.Empty(oFC))
            {
                LibFunctions.DebugOutput("ERROR: unable to get flag cache for flag: ",cOnlyFlagNo);
            }
            else
            {
                RtFunctions.AAdd(aFlags,oFC);
            }
        }
        else
        {
            // Flags placed as "spec" are collected apart from the others and are built first.
            aSystemTypes = oCache.GetFlagsWithPlacement("spec");
            if (cPlacementType != "spec_only")
            {
                foreach (FlagCache oFlag in oCache.Flags)
                {
                    // && binds tighter than ||, so a flag matches if its placement equals the
                    // requested type, if it is "comp_and_sys", or if the request is "comp_or_sys"
                    // and it is "component" or "system". For example, with "comp_or_sys", a
                    // "system" flag matches and a "spec" flag doesn't.
                    if (oFlag.Placement == cPlacementType ||
                        oFlag.Placement == "comp_and_sys" ||
                        (cPlacementType == "comp_or_sys") && (oFlag.Placement == "component" || oFlag.Placement == "system"))
                    {
                        RtFunctions.AAdd(aFlags,oFlag);
                    }
                }
            }
            // When other flags are present, the spec flags go under a "Technical data" node whose
            // Value is -2; otherwise they go straight under the root.
            if (RtFunctions.ALen(aFlags) > 0)
            {
                // Add root entry for "Technical data"
                symParent = RtFunctions.String2Symbol("_SPECFLAGS");
                oTVI = new VO.TreeViewItem();
                oTVI.Bold = true;
                oTVI.NameSym = symParent;
                oTVI.Value = -2;
                oTVI.TextValue = Languages.Language.GetLang("LANG_TECHNICAL_DATA");
                oTVI.ImageIndex = 1;
                oTVI.SelectedImageIndex = 1;
                oTVI.StateImageIndex = 3;
                oTreeView.AddItem(symName,oTVI);
            }
            else
            {
                symParent = symName;
            }
        }
        
        foreach (FlagCache oSystemFlag in aSystemTypes)
        {
            _BuildFlag(oSystemFlag,symParent);
        }
        
        // The array is read with a 1-based counter converted to a 0-based index, and these flags
        // are always placed directly under the root.
        int nOwnCount = (int)RtFunctions.ALen(aFlags), nFC;
        for (nFC = 1; nFC <= nOwnCount; nFC++)
        {
            oFC = (FlagCache)__Usual.ToObject(aFlags[nFC - 1]);
            _BuildFlag(oFC,symName);
        }
        
        oTreeView.Expand(symName);
    }
}
