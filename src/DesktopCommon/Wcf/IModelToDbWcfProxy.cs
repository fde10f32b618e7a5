/*
 * A WCF contract with one operation, which launches an action URI and returns a
 * ModelToDbCallResult.
 */
using System.ServiceModel;

namespace Desktop.Common.Wcf
{
    [ServiceContract]
    public interface IModelToDbWcfProxy
    {
        [OperationContract]
        ModelToDbCallResult LaunchUri(string actionUri);
    }
}
