using Torvoza.Galtenix.Classes;

public class AgreementTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// AgreementTabWindow(oOwner, oProject): the purchase view's tab window of one agreement: the dynamic tabs
    /// placed on "agreement", filled through the AgreementFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public AgreementTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new AgreementFieldDataManager(oProject);
        this.AppendDynamicTabs("agreement", 4, (int)Domain.PermissionLevel.Write);
    }
}
