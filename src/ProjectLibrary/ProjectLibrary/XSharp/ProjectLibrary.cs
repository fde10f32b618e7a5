/*
 * Opens dynamic GUI editor windows for several kinds of project data, and provides a base dialog
 * for choosing fields from a tree. Each starter stores the project in Start, then passes its
 * BuildWindow method to VulcanDialogService.ShowDialog, which calls it back with a parent handle.
 * BuildWindow shows a wait cursor, builds an editor with a cache manager for that kind of data,
 * restores the normal cursor and returns the window. The field selector lets a subclass supply the
 * tree window and, on OK, collects the chosen fields or asks before closing. The article editor
 * copies its element type onto each new group element cache.
 */
using System;
using System.Collections.Generic;
using XSharp;
using XSharp.Internal;
using System.ComponentModel;
using VO;
using Languages;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

using Desktop.Common;
using Desktop.Common.DynGui.Manager;
using Desktop.Common.Dialogs.Legacy;
using Desktop.Common.Dialogs.Legacy.Implementation;
using Frontend.WPF.Services;
using Frontend.Infrastructure.DI;
using Container = Frontend.Infrastructure.DI.Container;
using Domain.DynGui;
using Torvoza.Galtenix.Classes;

#pragma warning disable 0219

    /// <summary>
    /// Modal picker base: a subclass supplies the tree window, and the caller reads SelectedFields
    /// once the dialog has ended with result 1.
    /// </summary>
    public abstract class DynFieldSelectorDialog : ResizableDialog
    {
        protected Project oProject;
       
        /// <summary>
        /// Created and shown once in the constructor, then queried by Ok for the ticked fields.
        /// </summary>
        protected DynamicGUIElemsTreeSelectionWindow oFieldDialog;
       
        /// <summary>
        /// Stays null until Ok runs; each Ok replaces it with a fresh array, so earlier picks never
        /// carry over.
        /// </summary>
        protected __Array aSelectedFields;

        /// <summary>
        /// Runs from the base constructor before the subclass constructor body, so it may use
        /// oProject but not state that the subclass constructor sets.
        /// </summary>
        protected abstract DynamicGUIElemsTreeSelectionWindow CreateSelectionWindow();

        public DynFieldSelectorDialog(Window oOwner, Project oProject) : base(oOwner)
        {
            this.oProject = oProject;
            // The subclass picks the tree pair; it reads oProject, so that is set first.
            oFieldDialog = CreateSelectionWindow();
            oFieldDialog.Show();
            // Both buttons are 80 by 24 at y 376; the second starts at 512, which is 8 pixels past
            // the first's right edge (424 + 80 = 504).
            new PushButton(this, 101, new Point(424, 376), new Dimension(80, 24), Language.GetLang("LANG_OK"));
            new PushButton(this, 102, new Point(512, 376), new Dimension(80, 24), Language.GetLang("LANG_CANCEL"));
        }

        /// <summary>
        /// Meaningful after the dialog ends with 1; after a cancel it is null or an empty array.
        /// </summary>
        public virtual __Array SelectedFields
        {
            get { return aSelectedFields; }
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual void Cancel(params __Usual[] a)
        {
            // Result 0 means no selection, and Ok uses 1 for success.
            EndDialog(0);
        }

        [ClipperCallingConvention(new string[] { })]
        public virtual void Ok(params __Usual[] a)
        {
            aSelectedFields = new __Array();
            // Fills the array passed in, rather than returning a new one.
            oFieldDialog.GetSelectedFields(aSelectedFields, null);

            // Example: two ticked fields give ALen 2, so the dialog ends with 1; zero fields leads
            // to the prompt below.
            if (ALen(aSelectedFields) > 0)
            {
                EndDialog(1);
                return;
            }
            
            // Yes ends the dialog with 0, like Cancel; No keeps it open so fields can still be
            // chosen, leaving aSelectedFields empty.
            if (YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"), Language.GetLang("LANG_NO_ITEMS_SELECTED_DO_YOU_WANT_TO_ABORT"), this))
            {
                EndDialog(0);
            }
        }
    }

    public class ArticleDynGuiEditorDialogStarter
    {
       
        private Project oProject;
        /// <summary>
        /// oDialogParams is not read; the article type cache manager receives the project user, and
        /// the window cache comes from the DI container, with ElementType.TypeOnly.
        /// </summary>
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            // The wait cursor covers only the editor construction, which may take a while because
            // it builds cache managers and the window.
            ShowWaitCursor();
            var oWindow =  new ArticleDynamicTabWindowEditor(oParentPointer, oProject, new ArticleTypeCacheManager(oProject.User, new MessageBoxService()), Container.Instance.Get<IWindowCacheProvider>().ArticleTypeWindowCache, ElementType.TypeOnly);
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            // Must be set before ShowDialog, because the BuildWindow callback reads oProject.
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    public class FunctionProgramDynGuiEditorDialogStarter
    {
       
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            // Flat editor whose cache manager is given the project's own cache rather than a fresh
            // store.
            var oWindow = new FlatDynamicTabWindowEditor(oParentPointer, oProject, new FunctionProgramCacheManager(new MessageBoxService(), oProject.Cache));
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    /// <summary>
    /// Occurrences share the article editor class but use the instance cache manager and window
    /// cache, with ElementType.Input.
    /// </summary>
    public class OccurrenceDynGuiEditorDialogStarter
    {
       
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            var oWindow = new ArticleDynamicTabWindowEditor(oParentPointer, oProject, new ArticleInstanceCacheManager(new MessageBoxService()), Container.Instance.Get<IWindowCacheProvider>().ArticleInstanceWindowCache, ElementType.Input);
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    /// <summary>
    /// Procurement, room data and reports use the tabbed editor; systems and the Midafen kind use the
    /// flat one.
    /// </summary>
    public class ProcurementDynGuiEditorDialogStarter
    {
       
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            // Tabbed editor built from just the project and this cache manager, without a window
            // cache or element type.
            var oWindow = new DynamicTabWindowEditor(oParentPointer, oProject, new PurchaseAndConsignationCacheManager(new MessageBoxService()));
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    public class RdsDynGuiEditorDialogStarter
    {
       
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            // Same tabbed editor as procurement, with the room data cache manager.
            var oWindow = new DynamicTabWindowEditor(oParentPointer, oProject, new RdsCacheManager(new MessageBoxService()));
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    public class ReportDynGuiEditorDialogStarter
    {
        
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            // Same tabbed editor, with the report cache manager.
            var oWindow = new DynamicTabWindowEditor(oParentPointer, oProject, new ReportCacheManager(new MessageBoxService()));
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    public class SystemDynGuiEditorDialogStarter
    {
        
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            // Flat editor, given only a message box service and no project cache.
            var oWindow = new FlatDynamicTabWindowEditor(oParentPointer, oProject, new SystemCacheManager(new MessageBoxService()));
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    public class MidafenDynGuiEditorDialogStarter
    {
        
        private Project oProject;
        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
        {
            ShowWaitCursor();
            // Flat editor like systems, with its own cache manager.
            var oWindow = new FlatDynamicTabWindowEditor(oParentPointer, oProject, new MidafenCacheManager(new MessageBoxService()));
            ShowNormalCursor();
            return oWindow;
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(BuildWindow);
        }


    }
    

    /// <summary>
    /// Tabbed editor shared by articles and occurrences; the two differ only in the element type
    /// and the cache manager each starter passes in.
    /// </summary>
    public class ArticleDynamicTabWindowEditor : DynamicTabWindowEditor
    {
        /// <summary>
        /// Set once in the constructor: TypeOnly when the article starter creates it, Input when
        /// the occurrence starter does.
        /// </summary>
        private ElementType oElementType;
        public ArticleDynamicTabWindowEditor(IntPtr oOwner, 
                                             Project oProject, 
                                             DynamicCacheManager oCacheManager, 
                                             WindowCache oWindowCache, 
                                             ElementType oElementType) : base(oOwner, oProject, oCacheManager)
        {
            this.oElementType = oElementType;
        }

        /// <summary>
        /// Sealed so that subclasses cannot stop group caches from receiving the element type;
        /// children of any other kind are left unchanged.
        /// </summary>
        protected sealed override void ConfigureNewChild(DynDataCache oChild)
        {
            // The name check guards the cast, so a child cache of any other kind never reaches it
            // and never fails.
            if (IsInstanceOfUsual(oChild, "groupelementcache"))
            {
                ((GroupElementCache)oChild).ElementType = oElementType;
            }
        }
    }
