/*
 * Keeps gross and net area figures for one node in a tree of room levels, wrapping either a
 * RoomLevel, whose values it loads and saves, or a RoomLevelTopItem, which supplies only a label.
 * A node without children reports its own designed and programmed areas; a node with children
 * reports the sums stored for it instead. Setters change a field, raise PropertyChanged for each
 * property that reads it, then push a difference or a recomputation to the parent, so one edit
 * climbs to the root. Save and Reload walk the same tree, and a change of SumProgrammedNetArea on
 * a wrapped RoomLevel is fed back through the same setter.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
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

	/// <summary>
	/// Nodes are linked both ways: oParent points up, and the constructor adds this node to the
	/// parent's aChildren list.
	/// </summary>
	public class GrossNetAreaData : INotifyPropertyChanged {
		private AbstractRoomLevel oAbstractLevel;
		private GrossNetAreaData oParent;
		/// <summary>
		/// Created on the first AddChild; HasChildren treats both null and empty as no children, so
		/// a node whose last child is removed goes back to its own values.
		/// </summary>
		private List<GrossNetAreaData> aChildren;
		private int nID;
		private string cLabel = "";
		/// <summary>
		/// Loaded from the RoomLevel, summed from children in ComputeAreaData, or moved by
		/// differences in SetRoomCount; above zero it makes ProgrammedNetArea read the programmed
		/// sum.
		/// </summary>
		private decimal nRoomCount;
		private decimal nFunctionPlannerGrossArea;
		private decimal nFunctionPlannerGrossNetFactor;
		private decimal nFunctionPlannerNetArea;
		private decimal nProgrammedGrossNetFactor;
		/// <summary>
		/// Sum of the children's ProgrammedGrossArea, reported instead of net times factor when the
		/// node has children.
		/// </summary>
		private decimal nSumProgrammedGrossArea;
		private decimal nSumProgrammedNetArea;
		private decimal nDesignedGrossArea;
		private decimal nDesignedNetArea;
		private decimal nSumDesignedGrossArea;
		private decimal nSumDesignedNetArea;
		/// <summary>
		/// True when the wrapped level is a RoomLevel; otherwise Load reads it as a
		/// RoomLevelTopItem and SaveData writes nothing.
		/// </summary>
		private bool lContainsRoomLevel;
		/// <summary>
		/// Single flag behind both lock properties: true locks the gross area, false locks the
		/// factor.
		/// </summary>
		private bool lLockFunctionPlannerGrossArea;
		private PropertyChangedEventHandler oRoomLevelChangedEventHandler;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Nodes with children report the stored child sum, leaves their own value.
		/// </summary>
		public virtual decimal DesignedGrossArea {
			get {
				if (HasChildren) {
					return nSumDesignedGrossArea;
				}
				return nDesignedGrossArea;
			}
		}

		/// <summary>
		/// Returns the node's own value even when it has children.
		/// </summary>
		public virtual decimal DesignedGrossAreaNotComputed {
			get { return nDesignedGrossArea; }
		}

		/// <summary>
		/// Divides reported gross by reported net, rounded to two places with the default banker's
		/// rounding: gross 125 over net 100 gives 1.25, and a zero net gives zero instead of a
		/// division error.
		/// </summary>
		public virtual decimal DesignedGrossNetFactor {
			get {
				if (DesignedNetArea == decimal.Zero) {
					return decimal.Zero;
				}
				return Math.Round(DesignedGrossArea / DesignedNetArea, 2);
			}
		}

		public virtual decimal DesignedNetArea {
			get {
				if (HasChildren) {
					return nSumDesignedNetArea;
				}
				return nDesignedNetArea;
			}
		}

		public virtual decimal FunctionPlannerGrossArea {
			get { return nFunctionPlannerGrossArea; }
		}

		public virtual decimal FunctionPlannerGrossNetFactor {
			get { return nFunctionPlannerGrossNetFactor; }
		}

		public virtual decimal FunctionPlannerNetArea {
			get { return nFunctionPlannerNetArea; }
			set {
				// An unchanged value returns early, before any event or parent update.
				if (nFunctionPlannerNetArea == value) {
					return;
				}
				// Captured before the change so the difference can be passed up; when the node has
				// children or rooms, ProgrammedNetArea reads the sum, so the difference is zero.
				decimal nOldProgrammedNetArea = ProgrammedNetArea;
				nFunctionPlannerNetArea = value;
				// With the factor locked, gross follows net times factor. With gross area locked,
				// the factor follows gross over net.
				if (LockFunctionPlannerGrossNetFactor) {
					ComputeFunctionPlannerGrossArea();
				} else {
					ComputeFunctionPlannerGrossNetFactor();
				}
				OnPropertyChanged("FunctionPlannerGrossNetFactor");
				OnPropertyChanged("FunctionPlannerNetArea");
				OnPropertyChanged("ProgrammedGrossArea");
				OnPropertyChanged("ProgrammedGrossNetFactor");
				OnPropertyChanged("ProgrammedNetArea");
				// The parent re-sums its children's gross areas, then takes the net difference
				// (net 50 changed to 80 on a leaf with no rooms adds 30), and each ancestor then
				// recomputes its programmed factor.
				if (oParent != null) {
					oParent.RecomputeSumProgrammedGrossArea();
					oParent.SetSumProgrammedNetArea(oParent.SumProgrammedNetArea + (ProgrammedNetArea - nOldProgrammedNetArea));
					RecomputeProgrammedGrossNetFactorForAncestors();
				}
			}
		}

		public virtual bool HasChildren {
			get { return aChildren != null && aChildren.Count > 0; }
		}

		public virtual int ID {
			get { return nID; }
		}

		public virtual string Label {
			get { return cLabel; }
		}

		public virtual bool LockFunctionPlannerGrossArea {
			get { return lLockFunctionPlannerGrossArea; }
			set {
				if (lLockFunctionPlannerGrossArea == value) {
					return;
				}
				// Both lock properties read this one flag, so both change notices are raised.
				lLockFunctionPlannerGrossArea = value;
				OnPropertyChanged("LockFunctionPlannerGrossArea");
				OnPropertyChanged("LockFunctionPlannerGrossNetFactor");
			}
		}

		/// <summary>
		/// Inverse view of lLockFunctionPlannerGrossArea; the setter returns when the flag already
		/// differs from value, which means the factor lock already equals it.
		/// </summary>
		public virtual bool LockFunctionPlannerGrossNetFactor {
			get { return !lLockFunctionPlannerGrossArea; }
			set {
				if (lLockFunctionPlannerGrossArea != value) {
					return;
				}
				lLockFunctionPlannerGrossArea = !value;
				OnPropertyChanged("LockFunctionPlannerGrossArea");
				OnPropertyChanged("LockFunctionPlannerGrossNetFactor");
			}
		}

		public virtual GrossNetAreaData Parent {
			get { return oParent; }
		}

		/// <summary>
		/// Leaf example: net 100 with factor 1.25 gives 125, unrounded; a factor of zero counts as
		/// none and returns the net area unchanged.
		/// </summary>
		public virtual decimal ProgrammedGrossArea {
			get {
				decimal nResult;
				if (HasChildren) {
					nResult = nSumProgrammedGrossArea;
				} else if (ProgrammedGrossNetFactor != decimal.Zero) {
					nResult = ProgrammedNetArea * ProgrammedGrossNetFactor;
				} else {
					nResult = ProgrammedNetArea;
				}
				return nResult;
			}
		}

		public virtual decimal ProgrammedGrossNetFactor {
			get { return nProgrammedGrossNetFactor; }
		}

		/// <summary>
		/// A RoomLevel with rooms reports the programmed sum it loaded or received through
		/// RoomLevelPropertyChanged, not its own planner net area.
		/// </summary>
		public virtual decimal ProgrammedNetArea {
			get {
				if (HasChildren || nRoomCount > decimal.Zero) {
					return nSumProgrammedNetArea;
				}
				return nFunctionPlannerNetArea;
			}
		}

		public virtual decimal RoomCount {
			get { return nRoomCount; }
		}

		public virtual decimal SumDesignedGrossArea {
			get { return nSumDesignedGrossArea; }
		}

		public virtual decimal SumDesignedNetArea {
			get { return nSumDesignedNetArea; }
		}

		public virtual decimal SumProgrammedGrossArea {
			get { return nSumProgrammedGrossArea; }
		}

		public virtual decimal SumProgrammedNetArea {
			get { return nSumProgrammedNetArea; }
		}

		/// <summary>
		/// Registers with the parent before Load, so the parent's child list already holds this
		/// node; the subscription to the room level is made only after Load has copied the values.
		/// </summary>
		public GrossNetAreaData(AbstractRoomLevel oAbstractLevel, GrossNetAreaData oParent) {
			this.oAbstractLevel = oAbstractLevel;
			this.oParent = oParent;
			lContainsRoomLevel = this.oAbstractLevel is RoomLevel;
			if (this.oParent != null) {
				this.oParent.AddChild(this);
			}
			Load();
			if (lContainsRoomLevel) {
				oRoomLevelChangedEventHandler = new PropertyChangedEventHandler(RoomLevelPropertyChanged);
				this.oAbstractLevel.PropertyChanged += oRoomLevelChangedEventHandler;
			}
		}

		/// <summary>
		/// Adds without a duplicate check, creating the list on first use.
		/// </summary>
		public virtual void AddChild(GrossNetAreaData oAreaData) {
			if (aChildren == null) {
				aChildren = new List<GrossNetAreaData>();
			}
			aChildren.Add(oAreaData);
		}

		public virtual void ChangeDesignedGrossArea(decimal nNew) {
			SetDesignedGrossArea(nNew);
		}

		/// <summary>
		/// Sets gross, then derives the factor: gross 150 over net 120 gives 1.25. Neither step
		/// notifies the parent.
		/// </summary>
		public virtual void ChangeFunctionPlannerGrossArea(decimal nNew) {
			SetFunctionPlannerGrossArea(nNew);
			ComputeFunctionPlannerGrossNetFactor();
		}

		/// <summary>
		/// Sets the factor, then derives gross: net 120 times 1.3 gives 156.00. Nothing is passed
		/// to the parent.
		/// </summary>
		public virtual void ChangeFunctionPlannerGrossNetFactor(decimal nNew) {
			SetFunctionPlannerGrossNetFactor(nNew);
			ComputeFunctionPlannerGrossArea();
		}

		public virtual void ChangeProgrammedGrossNetFactor(decimal nNewProgrammedGrossNetFactor) {
			// A zero factor becomes 1, which yields the same gross as net.
			if (nNewProgrammedGrossNetFactor == decimal.Zero) {
				nNewProgrammedGrossNetFactor = decimal.One;
			}
			// A leaf stores the factor with the parent re-summing its gross areas, then has each
			// ancestor recompute its own factor from those sums.
			if (!HasChildren) {
				SetProgrammedGrossNetFactor(nNewProgrammedGrossNetFactor, true);
				RecomputeProgrammedGrossNetFactorForAncestors();
				return;
			}
			// A node with children pushes the value down until each leaf applies it; the
			// ancestors' factors then follow from the leaves.
			for (int i = 0; i < aChildren.Count; i++) {
				aChildren[i].ChangeProgrammedGrossNetFactor(nNewProgrammedGrossNetFactor);
			}
		}

		/// <summary>
		/// Rebuilds a parent's totals from its children's reported values, so the children must be
		/// current first. Fields are set directly, so the only notices come from the two factor
		/// setters at the end.
		/// </summary>
		public virtual void ComputeAreaData() {
			if (!HasChildren) {
				return;
			}
			decimal nSumRoomCount = decimal.Zero;
			decimal nDesignedGross = decimal.Zero;
			decimal nDesignedNet = decimal.Zero;
			decimal nProgrammedGross = decimal.Zero;
			decimal nProgrammedNet = decimal.Zero;
			for (int i = 0; i < aChildren.Count; i++) {
				GrossNetAreaData oChild = aChildren[i];
				nSumRoomCount += oChild.RoomCount;
				nDesignedGross += oChild.DesignedGrossArea;
				nDesignedNet += oChild.DesignedNetArea;
				nProgrammedGross += oChild.ProgrammedGrossArea;
				nProgrammedNet += oChild.ProgrammedNetArea;
			}
			nRoomCount = nSumRoomCount;
			nSumDesignedGrossArea = nDesignedGross;
			nSumDesignedNetArea = nDesignedNet;
			nSumProgrammedGrossArea = nProgrammedGross;
			nSumProgrammedNetArea = nProgrammedNet;
			ComputeFunctionPlannerGrossNetFactor();
			// Example: children with programmed gross 130 and 110 over net 100 each give 240 over
			// 200, a factor of 1.20; passing false leaves the parent's gross sum untouched.
			SetProgrammedGrossNetFactor(ComputeGrossNetFactor(ProgrammedGrossArea, ProgrammedNetArea), false);
		}

		/// <summary>
		/// The manager calls this on the new node's parent; it adds the new node's count and areas
		/// to the sums of this node's own parent, whose setters carry the differences further up. A
		/// root does nothing.
		/// </summary>
		public virtual void HandleAreaDataAdded(GrossNetAreaData oAreaData) {
			if (oParent == null) {
				return;
			}
			oParent.SetRoomCount(oParent.RoomCount + oAreaData.RoomCount);
			oParent.SetSumDesignedGrossArea(oParent.SumDesignedGrossArea + oAreaData.DesignedGrossArea);
			oParent.SetSumDesignedNetArea(oParent.SumDesignedNetArea + oAreaData.DesignedNetArea);
			oParent.RecomputeSumProgrammedGrossArea();
			oParent.SetSumProgrammedNetArea(oParent.SumProgrammedNetArea + oAreaData.ProgrammedNetArea);
			RecomputeProgrammedGrossNetFactorForAncestors();
		}

		/// <summary>
		/// Mirrors HandleAreaDataAdded by subtracting; the manager calls it after RemoveChild, so
		/// the removed node is already out of this node's child list.
		/// </summary>
		public virtual void HandleAreaDataRemoved(GrossNetAreaData oAreaData) {
			if (oParent == null) {
				return;
			}
			oParent.SetRoomCount(oParent.RoomCount - oAreaData.RoomCount);
			oParent.SetSumDesignedGrossArea(oParent.SumDesignedGrossArea - oAreaData.DesignedGrossArea);
			oParent.SetSumDesignedNetArea(oParent.SumDesignedNetArea - oAreaData.DesignedNetArea);
			oParent.RecomputeSumProgrammedGrossArea();
			oParent.SetSumProgrammedNetArea(oParent.SumProgrammedNetArea - oAreaData.ProgrammedNetArea);
			RecomputeProgrammedGrossNetFactorForAncestors();
		}

		/// <summary>
		/// The descendants reload first, then this node, then its ancestors, nearest first, so a
		/// node that sums its children sums children that are already fresh.
		/// </summary>
		public virtual void Reload() {
			ReloadDescendants();
			ReloadData();
			ReloadAncestors();
		}

		/// <summary>
		/// Matches by ID rather than reference and removes only the first match; an unknown node or
		/// a missing list is ignored.
		/// </summary>
		public virtual void RemoveChild(GrossNetAreaData oAreaData) {
			if (aChildren == null) {
				return;
			}
			int nIndex = aChildren.FindIndex(x => x.ID == oAreaData.ID);
			if (nIndex < 0) {
				return;
			}
			aChildren.RemoveAt(nIndex);
		}

		/// <summary>
		/// Writes this node first, then its ancestors nearest first, then its descendants, each
		/// child before its own children.
		/// </summary>
		public virtual void Save() {
			SaveData();
			SaveAncestors();
			SaveDescendants();
		}

		private void ComputeFunctionPlannerGrossArea() {
			// Rounded to two places: net 80 times factor 1.25 gives 100.00.
			SetFunctionPlannerGrossArea(Math.Round(FunctionPlannerNetArea * FunctionPlannerGrossNetFactor, 2));
		}

		private void ComputeFunctionPlannerGrossNetFactor() {
			// A zero net gives a zero factor instead of dividing by zero.
			if (FunctionPlannerNetArea == decimal.Zero) {
				SetFunctionPlannerGrossNetFactor(decimal.Zero);
				return;
			}
			SetFunctionPlannerGrossNetFactor(Math.Round(FunctionPlannerGrossArea / FunctionPlannerNetArea, 2));
		}

		/// <summary>
		/// Same rule as the planner factor: zero net gives zero, else the quotient to two places.
		/// </summary>
		private decimal ComputeGrossNetFactor(decimal nGrossAreaValue, decimal nNetAreaValue) {
			if (nNetAreaValue == decimal.Zero) {
				return decimal.Zero;
			}
			return Math.Round(nGrossAreaValue / nNetAreaValue, 2);
		}

		/// <summary>
		/// Fills fields directly, so nothing is raised; ReloadData sends the notices afterwards. A
		/// level that is not a RoomLevel must be a RoomLevelTopItem, or the cast throws, and only
		/// its label is read.
		/// </summary>
		private void Load() {
			nID = oAbstractLevel.ID;
			if (lContainsRoomLevel) {
				RoomLevel oRoomLevel = (RoomLevel)oAbstractLevel;
				cLabel = oRoomLevel.Label;
				nRoomCount = oRoomLevel.RoomCount;
				nDesignedGrossArea = oRoomLevel.DesignedGrossArea;
				nDesignedNetArea = oRoomLevel.DesignedNetArea;
				nFunctionPlannerGrossArea = oRoomLevel.FunctionPlannerGrossArea;
				nFunctionPlannerNetArea = oRoomLevel.FunctionPlannerNetArea;
				nProgrammedGrossNetFactor = oRoomLevel.ProgrammedGrossNetFactor;
				nSumDesignedGrossArea = oRoomLevel.SumDesignedGrossArea;
				nSumDesignedNetArea = oRoomLevel.SumDesignedNetArea;
				nSumProgrammedGrossArea = oRoomLevel.SumProgrammedGrossArea;
				nSumProgrammedNetArea = oRoomLevel.SumProgrammedNetArea;
				// The planner factor is derived from the loaded gross and net rather than loaded
				// itself.
				ComputeFunctionPlannerGrossNetFactor();
				return;
			}
			RoomLevelTopItem oTopItem = (RoomLevelTopItem)oAbstractLevel;
			cLabel = oTopItem.Label;
		}

		/// <summary>
		/// Only children with a positive designed gross are counted: 50, -10 and 30 sum to 80.
		/// Needs the child list, which callers reach through a child's parent link.
		/// </summary>
		private void RecomputeSumDesignedGrossArea() {
			decimal nSum = decimal.Zero;
			for (int i = 0; i < aChildren.Count; i++) {
				GrossNetAreaData oChild = aChildren[i];
				if (oChild.DesignedGrossArea > decimal.Zero) {
					nSum += oChild.DesignedGrossArea;
				}
			}
			nSumDesignedGrossArea = nSum;
			OnPropertyChanged("DesignedGrossArea");
			OnPropertyChanged("DesignedGrossNetFactor");
			OnPropertyChanged("SumDesignedGrossArea");
		}

		/// <summary>
		/// Re-sums each ancestor in turn, nearest first, so a change below reaches the root.
		/// </summary>
		private void RecomputeSumDesignedGrossAreaForAncestors() {
			if (oParent == null) {
				return;
			}
			oParent.RecomputeSumDesignedGrossArea();
			oParent.RecomputeSumDesignedGrossAreaForAncestors();
		}

		/// <summary>
		/// Uses the stored gross sum rather than ProgrammedGrossArea, and passes true so the parent
		/// re-sums its gross areas with the new factor.
		/// </summary>
		private void RecomputeProgrammedGrossNetFactor() {
			SetProgrammedGrossNetFactor(ComputeGrossNetFactor(nSumProgrammedGrossArea, ProgrammedNetArea), true);
		}

		private void RecomputeProgrammedGrossNetFactorForAncestors() {
			if (oParent == null) {
				return;
			}
			oParent.RecomputeProgrammedGrossNetFactor();
			oParent.RecomputeProgrammedGrossNetFactorForAncestors();
		}

		/// <summary>
		/// Reads each child's ProgrammedGrossArea, which for a leaf is net times factor, so the sum
		/// follows changes to either.
		/// </summary>
		private void RecomputeSumProgrammedGrossArea() {
			decimal nSum = decimal.Zero;
			for (int i = 0; i < aChildren.Count; i++) {
				nSum += aChildren[i].ProgrammedGrossArea;
			}
			nSumProgrammedGrossArea = nSum;
			OnPropertyChanged("ProgrammedGrossArea");
			OnPropertyChanged("SumProgrammedGrossArea");
		}

		private void ReloadAncestors() {
			if (oParent == null) {
				return;
			}
			oParent.ReloadData();
			oParent.ReloadAncestors();
		}

		/// <summary>
		/// RoomLevel nodes re-read their values and announce every property; other nodes recompute
		/// their totals from their children.
		/// </summary>
		private void ReloadData() {
			if (lContainsRoomLevel) {
				Load();
				OnPropertyChanged("DesignedGrossArea");
				OnPropertyChanged("DesignedGrossNetFactor");
				OnPropertyChanged("DesignedNetArea");
				OnPropertyChanged("FunctionPlannerGrossArea");
				OnPropertyChanged("FunctionPlannerGrossNetFactor");
				OnPropertyChanged("FunctionPlannerNetArea");
				OnPropertyChanged("ProgrammedGrossArea");
				OnPropertyChanged("ProgrammedGrossNetFactor");
				OnPropertyChanged("ProgrammedNetArea");
				OnPropertyChanged("RoomCount");
				OnPropertyChanged("SumDesignedGrossArea");
				OnPropertyChanged("SumDesignedNetArea");
				OnPropertyChanged("SumProgrammedGrossArea");
				OnPropertyChanged("SumProgrammedNetArea");
				return;
			}
			ComputeAreaData();
		}

		/// <summary>
		/// Each child reloads its own data before its children do, down the whole subtree.
		/// </summary>
		private void ReloadDescendants() {
			if (!HasChildren) {
				return;
			}
			for (int i = 0; i < aChildren.Count; i++) {
				GrossNetAreaData oChild = aChildren[i];
				oChild.ReloadData();
				oChild.ReloadDescendants();
			}
		}

		private void SaveAncestors() {
			if (oParent == null) {
				return;
			}
			oParent.SaveData();
			oParent.SaveAncestors();
		}

		/// <summary>
		/// Only RoomLevel nodes write back. The node's own designed gross is written, not the
		/// computed sum; room count and designed net are not written.
		/// </summary>
		private void SaveData() {
			if (lContainsRoomLevel) {
				RoomLevel oRoomLevel = (RoomLevel)oAbstractLevel;
				oRoomLevel.DesignedGrossArea = nDesignedGrossArea;
				oRoomLevel.FunctionPlannerGrossArea = FunctionPlannerGrossArea;
				oRoomLevel.FunctionPlannerNetArea = FunctionPlannerNetArea;
				oRoomLevel.ProgrammedGrossNetFactor = ProgrammedGrossNetFactor;
				oRoomLevel.SumProgrammedGrossArea = SumProgrammedGrossArea;
				oRoomLevel.SumProgrammedNetArea = SumProgrammedNetArea;
				oRoomLevel.Save();
			}
		}

		private void SaveDescendants() {
			if (!HasChildren) {
				return;
			}
			for (int i = 0; i < aChildren.Count; i++) {
				GrossNetAreaData oChild = aChildren[i];
				oChild.SaveData();
				oChild.SaveDescendants();
			}
		}

		/// <summary>
		/// A change re-sums the parent's designed gross from all its children, then each higher
		/// ancestor, rather than passing a difference.
		/// </summary>
		private void SetDesignedGrossArea(decimal nNew) {
			if (nDesignedGrossArea == nNew) {
				return;
			}
			nDesignedGrossArea = nNew;
			OnPropertyChanged("DesignedGrossArea");
			OnPropertyChanged("DesignedGrossNetFactor");
			if (oParent != null) {
				oParent.RecomputeSumDesignedGrossArea();
				oParent.RecomputeSumDesignedGrossAreaForAncestors();
			}
		}

		private void SetFunctionPlannerGrossArea(decimal nNew) {
			if (nFunctionPlannerGrossArea == nNew) {
				return;
			}
			nFunctionPlannerGrossArea = nNew;
			OnPropertyChanged("FunctionPlannerGrossArea");
		}

		private void SetFunctionPlannerGrossNetFactor(decimal nNew) {
			if (nFunctionPlannerGrossNetFactor == nNew) {
				return;
			}
			nFunctionPlannerGrossNetFactor = nNew;
			OnPropertyChanged("FunctionPlannerGrossNetFactor");
		}

		/// <summary>
		/// The flag decides whether the parent re-sums its gross areas; ComputeAreaData passes
		/// false, the other callers true.
		/// </summary>
		private void SetProgrammedGrossNetFactor(decimal nNew, bool lUpdateParentSumGrossArea) {
			if (nProgrammedGrossNetFactor == nNew) {
				return;
			}
			nProgrammedGrossNetFactor = nNew;
			OnPropertyChanged("ProgrammedGrossArea");
			OnPropertyChanged("ProgrammedGrossNetFactor");
			if (oParent != null && lUpdateParentSumGrossArea) {
				oParent.RecomputeSumProgrammedGrossArea();
			}
		}

		/// <summary>
		/// Passes the difference up, not the new value: a count going from 3 to 5 adds 2 to the
		/// parent, which adds 2 to its own parent, and so on. Programmed area notices go out
		/// because a count above zero switches ProgrammedNetArea to the sum.
		/// </summary>
		private void SetRoomCount(decimal nNew) {
			if (nRoomCount == nNew) {
				return;
			}
			decimal nOld = nRoomCount;
			nRoomCount = nNew;
			OnPropertyChanged("RoomCount");
			OnPropertyChanged("ProgrammedGrossArea");
			OnPropertyChanged("ProgrammedNetArea");
			if (oParent != null) {
				oParent.SetRoomCount(oParent.RoomCount + (nRoomCount - nOld));
			}
		}

		/// <summary>
		/// Carries the difference upward like SetRoomCount: an old sum of 200 replaced by 260 adds
		/// 60 to the parent's sum.
		/// </summary>
		private void SetSumDesignedGrossArea(decimal nNew) {
			if (nSumDesignedGrossArea == nNew) {
				return;
			}
			decimal nOld = nSumDesignedGrossArea;
			nSumDesignedGrossArea = nNew;
			OnPropertyChanged("DesignedGrossArea");
			OnPropertyChanged("DesignedGrossNetFactor");
			OnPropertyChanged("SumDesignedGrossArea");
			if (oParent != null) {
				oParent.SetSumDesignedGrossArea(oParent.SumDesignedGrossArea + (nSumDesignedGrossArea - nOld));
			}
		}

		/// <summary>
		/// Carries the difference upward in the same way; a net change also alters
		/// DesignedGrossNetFactor, hence that notice.
		/// </summary>
		private void SetSumDesignedNetArea(decimal nNew) {
			if (nSumDesignedNetArea == nNew) {
				return;
			}
			decimal nOld = nSumDesignedNetArea;
			nSumDesignedNetArea = nNew;
			OnPropertyChanged("DesignedNetArea");
			OnPropertyChanged("DesignedGrossNetFactor");
			OnPropertyChanged("SumDesignedNetArea");
			if (oParent != null) {
				oParent.SetSumDesignedNetArea(oParent.SumDesignedNetArea + (nSumDesignedNetArea - nOld));
			}
		}

		/// <summary>
		/// Here the parent re-sums from its children instead of adding a difference.
		/// </summary>
		private void SetSumProgrammedGrossArea(decimal nNew) {
			if (nSumProgrammedGrossArea == nNew) {
				return;
			}
			nSumProgrammedGrossArea = nNew;
			OnPropertyChanged("ProgrammedGrossArea");
			OnPropertyChanged("SumProgrammedGrossArea");
			if (oParent != null) {
				oParent.RecomputeSumProgrammedGrossArea();
			}
		}

		/// <summary>
		/// The parent first re-sums gross, then receives ProgrammedNetArea minus the old sum; for a
		/// node with children or rooms that is new minus old, so 200 becoming 260 adds 60.
		/// </summary>
		private void SetSumProgrammedNetArea(decimal nNew) {
			if (nSumProgrammedNetArea == nNew) {
				return;
			}
			decimal nOld = nSumProgrammedNetArea;
			nSumProgrammedNetArea = nNew;
			OnPropertyChanged("ProgrammedGrossArea");
			OnPropertyChanged("ProgrammedNetArea");
			OnPropertyChanged("SumProgrammedNetArea");
			if (oParent != null) {
				oParent.RecomputeSumProgrammedGrossArea();
				oParent.SetSumProgrammedNetArea(oParent.SumProgrammedNetArea + (ProgrammedNetArea - nOld));
			}
		}

		private void OnPropertyChanged(string cName) {
			// Copying the delegate first keeps an unsubscribe between the null check and the call
			// from leaving a null reference.
			PropertyChangedEventHandler oHandler = PropertyChanged;
			if (oHandler != null) {
				oHandler(this, new PropertyChangedEventArgs(cName));
			}
		}

		/// <summary>
		/// Reacts only to SumProgrammedNetArea from the wrapped RoomLevel and routes it through the
		/// setter, so this node's notices and the upward difference follow.
		/// </summary>
		private void RoomLevelPropertyChanged(object oSender, PropertyChangedEventArgs e) {
			if (e.PropertyName != "SumProgrammedNetArea" || !lContainsRoomLevel) {
				return;
			}
			RoomLevel oRoomLevel = (RoomLevel)oAbstractLevel;
			SetSumProgrammedNetArea(oRoomLevel.SumProgrammedNetArea);
		}
	}
}
