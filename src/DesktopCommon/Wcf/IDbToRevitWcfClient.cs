namespace Desktop.Common.Wcf
{
    /// <summary>The selection calls into a running Revit.</summary>
    public interface IDbToRevitWcfClient : IDbToModelWcfClient
    {
    }
}
