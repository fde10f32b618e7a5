/*
 * Opens a product dialog for an offered article and lets the user step forward and back through
 * the records of the list window it was opened from. The constructor picks a next/previous
 * container that matches the list window's type, wires two delegate commands to it, opens the
 * dialog on the article's ID, then updates that item in the list. Every move goes through the
 * container, and afterwards both commands raise CanExecuteChanged so the dialog's buttons refresh.
 */
using Desktop.Common;
using XSharp;
using Desktop.Articles.ProductDialog;
using Frontend.Infrastructure.Commands;
using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.DI;
using Domain;
using Frontend.Infrastructure;
using Infrastructure.ORM;
using static XSharp.RT.Functions;

public class OpenProduct
{
    protected OpenDialog oDialog;

    protected NextPrevContainer oContainer;

    protected DelegateCommand GoNextCommand;

    protected DelegateCommand GoPrevCommand;

    public virtual __Usual Toolbar => default;

    public virtual __Usual Pointer
    {
        set
        {
        }
    }

    protected Torvoza.Galtenix.Classes.OfferedArticle oOA;
    private Torvoza.Galtenix.Classes.Project oProject;

    /// <summary>
    /// SetListWindow must run before UpdateList, which dereferences oContainer; the commands are
    /// built first because Open receives them.
    /// </summary>
    public OpenProduct(Torvoza.Galtenix.Classes.OfferedArticle oOA, ListWindowCommon oListWindow, Torvoza.Galtenix.Classes.Project oProject)
    {
        this.oProject = oProject;

        this.GoNextCommand = new DelegateCommand(GoNext, CanGoNext);
        this.GoPrevCommand = new DelegateCommand(GoPrev, CanGoPrev);

        this.SetListWindow(oListWindow);
        this.oOA = oOA;

        Torvoza.Galtenix.Library.QueryLegacy.GetExecuterUI();

        var _ = Torvoza.Galtenix.Classes.ProjectBase.CurrentInstance;

        var dbItemBuilder = Container.Instance.Get<IDbItemBuilder<Product>>();
        var errorHandler = Container.Instance.Get<IErrorHandler>();
        this.oDialog = new OpenDialog(dbItemBuilder, errorHandler);
        this.oDialog.Open(this.oOA.ID, this.GoNextCommand, this.GoPrevCommand);

        this.UpdateList(this.oOA);
    }

    public virtual void UpdateList(Torvoza.Galtenix.Classes.OfferedArticle oOA)
    {
        // The list window is called late-bound, so any window type works as long as it has an
        // UpdateItem method.
        if (this.oContainer.ListWindow != null && IsMethod(this.oContainer.ListWindow, "UpdateItem"))
        {
            Send(this.oContainer.ListWindow, new __Symbol("UpdateItem"), oOA, new __Symbol("Update"));
        }
    }

    public virtual System.Windows.Window GetMainWindow()
    {
        return GaltenixClient.Current.MainWindow;
    }

    public virtual void SetListWindow(ListWindowCommon oWin)
    {
        // A null window matches none of the type tests and gets the plain container, with
        // ListWindow left null.
        if (oWin is DBRecordListWindow2)
        {
            this.oContainer = new DBRecord2NextPrevContainer(new __Usual(this));
        }
        else if (oWin is DBRecordListWindow)
        {
            this.oContainer = new DBRecordNextPrevContainer(new __Usual(this));
        }
        else
        {
            this.oContainer = new NextPrevContainer(new __Usual(this));
        }

        this.oContainer.ListWindow = oWin;
    }

    public virtual void GoNext(object o)
    {
        this.oContainer.GoNext();
        this.GoNextCommand.RaiseCanExecuteChanged();
        this.GoPrevCommand.RaiseCanExecuteChanged();
    }

    public virtual bool CanGoNext(object o)
    {
        // The commands exist before SetListWindow assigns the container, so a query in that gap
        // returns false.
        if (this.oContainer != null)
        {
            return this.oContainer.CanGoNext();
        }
        return false;
    }

    public virtual void GoPrev(object o)
    {
        this.oContainer.GoPrev();
        this.GoNextCommand.RaiseCanExecuteChanged();
        this.GoPrevCommand.RaiseCanExecuteChanged();
    }

    public virtual bool CanGoPrev(object o)
    {
        if (this.oContainer != null)
        {
            return this.oContainer.CanGoPrev();
        }
        return false;
    }

    public virtual bool CheckListItemDesc(ListItemDesc oLID)
    {
        return true;
    }

    public virtual bool FillDataSavingFirst(__Usual xin)
    {
        // The list is updated for the article being left before any switch to the new one.
        this.UpdateList(this.oOA);

        // Input that is not an OfferedArticle keeps the current article, so the dialog reloads the
        // same ID.
        if (__Usual.ToObject(xin) is Torvoza.Galtenix.Classes.OfferedArticle offerArticle)
        {
            this.oOA = offerArticle;
        }

        this.oDialog.Load(this.oOA.ID);

        this.GoNextCommand.RaiseCanExecuteChanged();
        this.GoPrevCommand.RaiseCanExecuteChanged();

        return true;
    }
}
