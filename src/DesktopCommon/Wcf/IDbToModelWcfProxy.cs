/*
 * WCF service contract for selecting rooms and occurrences; each operation returns a bool and
 * gives errMsg through an out parameter.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace Desktop.Common.Wcf
{
    [ServiceContract]
    public interface IDbToModelWcfProxy
    {
        [OperationContract]
        bool SelectRoomById(int roomId, out string errMsg);

        [OperationContract]
        bool SelectOccurrenceByRoomAndArticle(int roomId, int articleId, out string errMsg);

        [OperationContract]
        bool SelectOccurrenceByIfcGuid(int? roomId, int articleId, IEnumerable<string> ifcGuids, out string errMsg);
    }
}
