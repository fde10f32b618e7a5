namespace Desktop.Common.Wcf
{
    /// <summary>The selection calls into a running ArchiCAD.</summary>
    public interface IDbToArchiCadWcfClient : IDbToModelWcfClient
    {
    }
}
