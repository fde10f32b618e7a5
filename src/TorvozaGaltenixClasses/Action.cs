using XSharp;

namespace Torvoza.Galtenix.Classes
{
	/// <summary>
	/// One entry of the VO menu action table: the menu/toolbar id (AID), the toolbar bitmap id and
	/// position, the tooltip, the permission needed to see it and the label that names the command.
	/// </summary>
	public class Action
	{
		protected int nAID;
		protected int nBID;
		protected int nBPOS;
		protected string cTipText;
		protected int nPermission;
		protected int nPermissionGroup;
		protected VO.HyperLabel oHyperLabel;

		public Action(int nAID, int nBID, int nBPOS, string cTipText, int nPermission, int nPermissionGroup, __Usual oHyperLabel)
		{
			this.nAID = nAID;
			this.nBID = nBID;
			this.nBPOS = nBPOS;
			this.cTipText = cTipText ?? "";
			this.nPermission = nPermission;
			this.nPermissionGroup = nPermissionGroup;
			this.oHyperLabel = (VO.HyperLabel)__Usual.ToObject(oHyperLabel);
		}

		public static implicit operator __Usual(Action oAction) => new __Usual(oAction);

		public virtual int AID => nAID;

		public virtual int BID => nBID;

		public virtual int BPOS => nBPOS;

		public virtual string TipText => cTipText;

		public virtual int Permission => nPermission;

		public virtual int PermissionGroup => nPermissionGroup;

		public virtual VO.HyperLabel HyperLabel => oHyperLabel;
	}
}
