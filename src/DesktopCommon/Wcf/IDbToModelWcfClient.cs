/*
 * Client for asking a CAD instance to select a room or an occurrence, by ids or by IFC GUIDs.
 */
using System.Collections.Generic;

namespace Desktop.Common.Wcf
{
    public interface IDbToModelWcfClient
    {
        string CadName { get; }
        bool CadInstanceIsRunning();
        void SelectRoomById(int roomId);
        void SelectOccurrenceByRoomAndArticle(int roomId, int articleId);

        void SelectOccurrenceByIfcGuid(int? roomId, int articleId, IEnumerable<string> ifcGuids);
    }
}
