/*
 * Provides a push button that stores a GroupElementCache and exposes it through the
 * GroupElementCache property.
 */
using XSharp;
using Domain.DynGui;


public class RemoveGECButton : VO.PushButton {

	protected GroupElementCache oGEC;

	public RemoveGECButton(params __Usual[] args) : base(args) {
	}

	public virtual GroupElementCache GroupElementCache {
		get {
			return this.oGEC;
		}
		set {
			this.oGEC = value;
		}
	}

}
