/*
 * Builds and indexes the GrossNetAreaData tree by level ID, so a node can be found, added or
 * removed by its level's ID. Load rebuilds the whole index from one level downward; CreateAreaData
 * and RemoveAreaData then adjust it one RoomLevel at a time, letting each node's parent update the
 * running sums.
 */
using System.Collections;
using XSharp;
using static XSharp.RT.Functions;
#pragma warning disable RETVALNRF
#pragma warning disable RETNRF
#pragma warning disable RETMAIN
#pragma warning disable RETUNREACHABLE
#pragma warning disable BADKEYWORD
#pragma warning disable BADNEWOBJECT
#pragma warning disable BADSTRUCTURE
#pragma warning disable RETBREAK
#pragma warning disable RETFALSE
#pragma warning disable USUAL
#pragma warning disable ZERODIV
#pragma warning disable STRICTNULL


namespace Torvoza.Galtenix.Classes {
	public class GrossNetAreaManager {
		/// <summary>
		/// Keys are level IDs; Hashtable.Add throws on a duplicate, so each ID may appear once.
		/// </summary>
		private Hashtable oAreaDataMap;

		public GrossNetAreaManager() {
			oAreaDataMap = new Hashtable();
		}

		/// <summary>
		/// Needs the parent already indexed; otherwise the level is skipped without error.
		/// </summary>
		public virtual void CreateAreaData(RoomLevel oRoomLevel) {
			GrossNetAreaData oParentData = GetAreaData(oRoomLevel.ParentID);
			if (oParentData == null) {
				return;
			}
			GrossNetAreaData oAreaData = new GrossNetAreaData(oRoomLevel, oParentData);
			oParentData.HandleAreaDataAdded(oAreaData);
			oAreaDataMap.Add(oAreaData.ID, oAreaData);
		}

		public virtual GrossNetAreaData GetAreaData(int nID) {
			if (oAreaDataMap.ContainsKey(nID)) {
				return (GrossNetAreaData)oAreaDataMap[nID];
			}
			return null;
		}

		public virtual void Load(AbstractRoomLevel oAbstractLevel) {
			oAreaDataMap.Clear();
			GrossNetAreaData oParentData = null;
			if (oAbstractLevel.Parent != null) {
				oParentData = GetAreaData(oAbstractLevel.Parent.ID);
			}
			TraverseTree(oAbstractLevel, oParentData);
		}

		/// <summary>
		/// Root nodes, which have no parent, stay in the index.
		/// </summary>
		public virtual void RemoveAreaData(RoomLevel oRoomLevel) {
			GrossNetAreaData oAreaData = GetAreaData(oRoomLevel.ID);
			if (oAreaData == null) {
				return;
			}
			GrossNetAreaData oParentData = oAreaData.Parent;
			if (oParentData == null) {
				return;
			}
			oParentData.RemoveChild(oAreaData);
			oParentData.HandleAreaDataRemoved(oAreaData);
			oAreaDataMap.Remove(oAreaData.ID);
		}

		/// <summary>
		/// Depth first: each node is indexed and linked to its parent before its children are
		/// visited.
		/// </summary>
		private void TraverseTree(AbstractRoomLevel oAbstractLevel, GrossNetAreaData oParent) {
			GrossNetAreaData oAreaData = new GrossNetAreaData(oAbstractLevel, oParent);
			oAreaDataMap.Add(oAreaData.ID, oAreaData);
			__Array aChildLevels = oAbstractLevel.Children;
			if (aChildLevels == null || aChildLevels.Count == 0) {
				return;
			}
			int nCount = aChildLevels.Count;
			for (int i = 0; i < nCount; i++) {
				TraverseTree((AbstractRoomLevel)__Usual.ToObject(aChildLevels[i]), oAreaData);
			}
		}
	}
}
