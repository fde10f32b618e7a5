using VO;
using XSharp;

/// <summary>
/// A menu item's hyper label that carries a value (Cargo) to the window's menu command, e.g. the
/// saved search or view filter the item stands for.
/// </summary>
public class HyperLabelWithCargo : HyperLabel
{
	public HyperLabelWithCargo(params __Usual[] args) : base(args)
	{
	}

	public virtual __Usual Cargo { get; set; }
}
